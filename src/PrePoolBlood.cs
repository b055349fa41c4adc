/*
 * At start, fills the shared blood pool with count new pixel instances, so later explosions can
 * reuse them instead of creating new ones.
 */
using UnityEngine;

public class PrePoolBlood : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer pixelPrefab;

    [SerializeField]
    private int count = 10000;


    private void Start()
    {
        for (int i = 0; i < count; i++)
        {
            PixelBloodRecycling.bloodPool.ReturnInstance(Instantiate(pixelPrefab).transform);
        }
    }
}
