/*
 * Makes an object clickable while the GUI is in one of the configured states. Pressing the left
 * mouse button over its collider shows an emote in the child bubble, optionally plays a sound and
 * bounces a transform up and back down. The GUI state handler turns the collider and the click
 * check on and off together. The jumping flag blocks new clicks until the bounce has finished.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class EmoteOnClick : MonoBehaviour
{
    [SerializeField] private Emote emote;
    [SerializeField] private float duration;
    [SerializeField] private VariableSound optionalSound;
    [SerializeField] private GUIState[] validGuiStates;

    [SerializeField] private LayerMask myLayerMask;
    [SerializeField] private Collider2D myCollider;

    [SerializeField] private Transform flipTransform;
    [SerializeField] private float flipHeight;
    [SerializeField] private float flipDuration;

    float startingHeight;
    private bool jumping;
    
    private GUIStateManager guiStateManager;
    private EmoteBubble emoteBubble;
    private Camera cam;
    private bool active;


    void Start()
    {
        // The rest height is captured once so that each bounce returns to it.
        startingHeight = flipTransform.localPosition.y;
        emoteBubble = GetComponentInChildren<EmoteBubble>();
        cam = Camera.main;

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        // The current state is applied right away, so it takes effect before any change event
        // arrives.
        OnStateChange(guiStateManager.CurrentState);
    }

    void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    void OnStateChange(GUIState state)
    {
        active = validGuiStates.Contains(state);
        myCollider.enabled = active;
    }


    void Update()
    {
        if (!active)
            return;

        if (jumping) return;

        // GetMouseButton is true on every frame the button is held, so the jumping flag is what
        // stops one press from retriggering.
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction with zero distance reports only colliders that contain the point,
            // filtered by the layer mask. The hit must then be this object's own collider.
            RaycastHit2D hits = Physics2D.Raycast(mousePosition, Vector2.zero, 0f, myLayerMask);

            if (hits.collider == myCollider)
            {
                jumping = true;
                emoteBubble.DisplayEmote(emote, duration);
                    
                if(optionalSound != null)
                    SingletonLookup.Instance.InstanceOfType<SoundSpawner>().PlaySound(optionalSound, transform.position);
                
                // Any tweens still running on the transform are killed before the bounce starts.
                flipTransform.DOKill();
                // Each leg takes half of flipDuration, so 0.6 gives 0.3 up with ease-out and 0.3
                // down with ease-in. jumping clears only after the downward leg completes.
                flipTransform.DOLocalMoveY(flipHeight, flipDuration / 2).SetEase(Ease.OutSine)
                    .OnComplete(() =>
                        flipTransform.DOLocalMoveY(startingHeight, flipDuration / 2).SetEase(Ease.InSine)
                            .OnComplete(() =>
                            {
                                jumping = false;
                            }));
            }
        }
    }
}
