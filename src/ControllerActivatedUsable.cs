/*
 * While a wave is running, force-clicks the linked usable at a world point. The main camera, game
 * manager and input information are looked up at Start.
 */
using UnityEngine;

public sealed class ControllerActivatedUsable : MonoBehaviour
{
    [SerializeField]
    private ClickerUsable usable;

    private RAGameManager gameManager;
    private Camera cam;
    private InputInformation inputInformation;

    void Start()
    {
        cam = Camera.main;
        gameManager = RAGameManager.FindInstance();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }

    public void ActivateUsable()
    {
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }

        // Mouse and keyboard users aim with the mouse position. Any other device falls back to the
        // screen centre.
        Vector3 calculateFrom = (inputInformation.UsingMouse || inputInformation.UsingKeyboard) ? Input.mousePosition : WorldMouseClicker.ScreenCenterPosition();

        usable.ForceClick(cam.ScreenToWorldPoint(calculateFrom));
    }
}
