/*
 * Keeps this object active only while the tested wave number lies between minWaveVisible and
 * maxWaveVisible, inclusive. It checks once at Start and again on every WaveWonBegin event. The
 * subscription stays while the object is inactive, so the event can turn it back on.
 */
using UnityEngine;

public class ShowElementInCertainWaves : MonoBehaviour
{
    private RAGameManager gameManager;
    
    [SerializeField]
    private int minWaveVisible;
    [SerializeField]
    private int maxWaveVisible;
    
    void Start()
    {
        if(gameManager == null)
            gameManager = RAGameManager.FindInstance();
        
        // If no game manager is found, the object keeps its current state and never subscribes.
        if (gameManager == null)
            return;

        gameManager.WaveWonBegin += OnWaveWonBegin;
        
        OnWaveWonBegin(gameManager.WaveInfo.WaveNumber);
    }

    void OnDestroy()
    {
        if (gameManager == null)
            return;
        
        gameManager.WaveWonBegin -= OnWaveWonBegin;
    }

    void OnWaveWonBegin(int i)
    {
        // The tested number is one more than the argument, so an argument of 2 is compared as 3.
        var number = i + 1;
        
        if ( (number >= minWaveVisible) &&  (number <= maxWaveVisible))
        {
            gameObject.SetActive(true);
        }
        if( (number < minWaveVisible) || (number > maxWaveVisible))
        {
            gameObject.SetActive(false);
        } 
    }
}
