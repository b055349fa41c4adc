/*
 * Connects a UI toggle to the daily part boost, but Start destroys this component and the toggle's
 * object at once. While the component exists, TryActivateDailyBoost marks the boost active only
 * when the saved play date allows it and the toggle is on. CheckForActivationOnStart does this
 * only on wave 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyPartBoostRepresentation : MonoBehaviour
{
    [SerializeField] Toggle dailyBoostRepresentation;
    private RAGameManager gameManager;

    void Start()
    {
        Destroy(this);
        Destroy(dailyBoostRepresentation.gameObject);
        
    }

    void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= CheckForActivationOnStart;
        }
    }

    private void CheckForActivationOnStart(int wave)
    {
        if (wave == 1)
        {
            TryActivateDailyBoost();
        }
    }

    public void TryActivateDailyBoost()
    {
        if (DailyPartBoost.CheckBoostAvailability() && dailyBoostRepresentation.isOn)
        {
            DailyPartBoost.MakeBoostAvailable();
        }
    }
}
