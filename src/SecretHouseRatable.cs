/*
 * Counts secrets looted during waves and pays per interval, fractions included. At each
 * WaveStarted it finds every SecretLootable in the scene and hooks SecretLooted. At each WaveWon
 * it unhooks the same array, so only finds made between wave start and win are counted.
 */
using UnityEngine;

public class SecretHouseRatable : AbstractRunRatingPoints
{
    [SerializeField]
    private int ratingInterval;
    [SerializeField]
    private float pointsPerInterval;

    private RAGameManager gm;

    private SecretLootable[] secretHouses;

    public override int Value
    {
        // Example: 3 finds, interval 2 and 3 points give 1.5 × 3 = 4.5. Mathf.RoundToInt rounds
        // halves to even, so this gives 4.
        get { return Mathf.RoundToInt(((float)Count / (float)ratingInterval) * pointsPerInterval); }
    }

    public override int Count
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("SecretHouses"); }
    }

    public override void StartTracking()
    {
        gm = RAGameManager.FindInstance();
        if (gm != null)
        {
            gm.WaveStarted += Listen;
        }
        if (gm != null)
        {
            gm.WaveWon += UnListen;
        }
    }

    private void UnListen(int obj)
    {
        foreach (var secretHouse in secretHouses)
        {
            secretHouse.SecretLooted -= OnSecretFound;
        }
    }

    private void Listen(int obj)
    {
        secretHouses = FindObjectsOfType<SecretLootable>();

        foreach (var secretHouse in secretHouses)
        {
            secretHouse.SecretLooted += OnSecretFound;
        }
    }

    private void OnSecretFound()
    {
        RunRatingStatsFactory.Instance.SaveStat("SecretHouses", Count + 1);
    }

    public override void StopTracking()
    {
        if (gm != null)
        {
            gm.WaveStarted -= Listen;
            gm.WaveWon -= UnListen;
        }
    }
}
