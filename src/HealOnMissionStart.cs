/*
 * While IsActive is set, restores every living survivor in the team to full health each time a
 * wave starts. It subscribes to WaveStarted in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class HealOnMissionStart : MonoBehaviour {

    RAGameManager gameManager;
    [SerializeField]
    private bool isActive;
    public bool IsActive
    {
        get
        {
            return isActive;
        }

        set
        {
            isActive = value;
        }
    }

    private void Start()
    {
        this.gameManager = RAGameManager.FindInstance();
        this.gameManager.WaveStarted += this.HeallAll;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            this.gameManager.WaveStarted -= this.HeallAll;
        }
    }

    void HeallAll(int obj)
    {
        if (isActive == false)
        {
            return;
        }

        foreach (var c in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            // The full maximum is requested as the heal amount, whatever the survivor's current
            // health.
            c.Character.Stats.Heal(c.Character.Stats.MaxHealth);
        }

    }

}
