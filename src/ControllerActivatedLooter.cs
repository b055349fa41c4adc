/*
 * While a wave is running, loots currency at the world point under the screen centre. The main
 * camera, the CurrencyLooter and the game manager are looked up at Start.
 */
using UnityEngine;

public sealed class ControllerActivatedLooter : MonoBehaviour
{
    private CurrencyLooter looter;
    private RAGameManager gameManager;
    private Camera cam;

    void Start()
    {
        cam = Camera.main;
        looter = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CurrencyLooter>();
        gameManager = RAGameManager.FindInstance();
    }

    public void ActivateLooter()
    {
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }

        looter.ClickToLootCurrency(cam.ScreenToWorldPoint(WorldMouseClicker.ScreenCenterPosition()));
    }
}
