/*
 * Debug helper that adds speedUpAmount to the progressedTime of every ProgressLootable that is
 * opening right now, advancing all of them in one call.
 */
using System.Linq;
using UnityEngine;

public class SpeedUpProgressLootables : MonoBehaviour
{
    [SerializeField]
    private float speedUpAmount = 15;

    public float SpeedUpAmount
    {
        set { speedUpAmount = value; }
    }

    public void SpeedUpAllProgressLootables()
    {
        foreach (var progressLootable in FindObjectsOfType<ProgressLootable>().Where(t => t.IsOpeningRightNow))
        {
            progressLootable.progressedTime += speedUpAmount;
        }
    }
}
