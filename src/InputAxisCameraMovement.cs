/*
 * Pans the view by moving the object named PC2DPanTarget with the first Rewired player's
 * UIHorizontal and UIVertical axes. Nothing moves while ProCamera2D panning is disallowed or the
 * pause menu is expanded. Unscaled time is used, so panning keeps working when the time scale is
 * zero.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputAxisCameraMovement : MonoBehaviour
{
    Transform targetTransform;

    [SerializeField]
    private float speed = 1f;

    public float Speed
    {
        get
        {
            return this.speed;
        }
        set
        {
            this.speed = value;
        }
    }

    private ProCamera2DPanAndZoom proCamera2DPan;
    private PauseMenu pauseMenu;
    Player player;

    private void Awake()
    {
       this.proCamera2DPan = FindObjectOfType<ProCamera2DPanAndZoom>();
       player = ReInput.players.GetPlayer(0);
        StartCoroutine(FindPauseMenu());
    }

    /// <summary>
    /// Polls every 0.2 seconds until the lookup returns a pause menu; until then, Update skips the
    /// pause check.
    /// </summary>
    IEnumerator FindPauseMenu()
    {
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        while(this.pauseMenu == null)
        {
            pauseMenu = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<PauseMenu>();
            yield return delay;
        }

    }

    private void Update()
    {
        if (!this.proCamera2DPan.AllowPan)
        {
            return;
        }
        if(pauseMenu != null && pauseMenu.IsExpanded)
        {
            return;
        }
        if (targetTransform == null)
        {
            // The pan target is looked up by name lazily, on the first frame where panning is
            // allowed.
            targetTransform = GameObject.Find("PC2DPanTarget").transform;
        }

        // Example: axis value 1, speed 10 and a 0.016 second unscaled frame move the target 0.16
        // units.
        targetTransform.Translate(player.GetAxisRaw("UIHorizontal") * Time.unscaledDeltaTime * speed, player.GetAxisRaw("UIVertical") * Time.unscaledDeltaTime * speed, 0);

    }
}
