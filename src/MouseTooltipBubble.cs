/*
 * Shows a text tooltip that either follows the pointer or stays on a world point, and closes
 * itself after a set time. The Show methods expand the bubble and cache the text, duration and
 * mode. ApplyCachedInformation turns that cache into the live tracking mode and label and starts
 * the close timer. LateUpdate then moves the bubble every frame until OnClose stops tracking.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class MouseTooltipBubble : AbstractInfoBubble
{
    [SerializeField]
    private TextMeshProUGUI textField;

    private InputInformation inputInformation;
    private RectTransform consoleCursor;

    private string cachedMessage;
    private float cachedDuration;

    private Camera cam;
    private RectTransform trans;
    //the transform we want to be shown by
    private int trackingType;
    private bool cachedWorldSpace;

    private Vector3 cachedWorldTrackingPosition;
    private Vector3 actualWorldTrackingPosition;

    private Tween closingTween;

    /// <summary>
    /// With a joystick, the on-screen console cursor takes the place of the mouse, so both tooltip
    /// modes work with either input.
    /// </summary>
    private Vector2 currentMouseScreenPosition
    {
        get
        {
            if (inputInformation.UsingJoystick)
                return consoleCursor.position;

            return Input.mousePosition;
        }
    }

    protected override GameObject ActivatableObject => null;

    protected override void Awake()
    {
        base.Awake();

        cam = Camera.main;
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        consoleCursor = FindObjectOfType<ConsoleCursor>().GetComponent<RectTransform>();
        trans = transform.GetComponent<RectTransform>();
    }

    public void ShowMouseTooltip(string text, float duration)
    {
        TryToExpand();

        cachedMessage = text;
        cachedDuration = duration;
        cachedWorldSpace = false;
    }

    public void ShowWorldSpaceTooltip(string text, float duration, Vector3 position)
    {
        TryToExpand();

        cachedMessage = text;
        cachedDuration = duration;
        cachedWorldSpace = true;
        cachedWorldTrackingPosition = position;
    }

    public void ShowWorldSpaceTooltipAtMouse(string text, float duration)
    {
        // The pointer is turned into a world point only once, so the tooltip then stays on that
        // spot in the world instead of following the pointer.
        ShowWorldSpaceTooltip(text, duration, cam.ScreenToWorldPoint(currentMouseScreenPosition));
    }
    
    public override void ApplyCachedInformation()
    {
        trackingType = cachedWorldSpace ? 2 : 1;
        actualWorldTrackingPosition = cachedWorldTrackingPosition;

        textField.text = cachedMessage;
        
        // The tween is kept so OnClose can cancel it if the bubble closes early.
        closingTween = DOVirtual.DelayedCall(cachedDuration, () => Hide());
    }

    private void LateUpdate()
    {
        switch (trackingType)
        {
            case 1:
                trans.position = currentMouseScreenPosition;
                break;
            case 2:
                trans.position = cam.WorldToScreenPoint(actualWorldTrackingPosition);
                break;
        }
    }

    protected override void OnClose()
    {
        closingTween?.Kill();
        trackingType = 0;
    }
}
