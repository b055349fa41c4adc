/*
 * Drives the guide character inside an expandable info bubble. It moves the character to the left,
 * right or center pivot, swaps its sprite, facing, eyes and hole visuals, and routes text to the
 * speech bubble for that position. The Teacher methods set currentSpeechBubble, so Say does
 * nothing until one of them has run. GenericClickableHint speaks text, and when the speech
 * callback fires it shows the click prompt and arms ClickEvent. The next mouse or confirm input
 * while expanded runs that action once and fades the prompt. The DOTween calls marked
 * SetUpdate(true) run independently of the time scale.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents the little weird bubble with the smiley face thing that teaches you the game.
/// </summary>
public class TeacherBubble : AbstractInfoBubble
{
    /// <summary>
    /// Shared by every move and fade; sprite and scale swaps happen at half this time.
    /// </summary>
    private const float transitionDuration = 0.5f;

    [SerializeField]
    private RectTransform teacher = null;
    [SerializeField]
    private Image teacherImage = null;

    [SerializeField]
    private RectTransform teacherLeftPivot = null;
    [SerializeField]
    private RectTransform teacherRightPivot = null;
    [SerializeField]
    private RectTransform teacherCenterPivot = null;

    [SerializeField]
    private TeacherSpeechBubble leftSpeechBubble = null;
    [SerializeField]
    private TeacherSpeechBubble rightSpeechBubble = null;
    [SerializeField]
    private TeacherSpeechBubble centerSpeechBubble = null;

    private TeacherSpeechBubble currentSpeechBubble = null;

    private InputInformation inputInformation = null;

    private const string confirmKey = "UISubmit";

    [SerializeField] private Sprite middleSprite = null;
    [SerializeField] private Sprite sideSprite = null;
    [SerializeField] private GameObject centerEyes = null;
    [SerializeField] private GameObject sideEyes = null;
    [SerializeField] private GameObject hole = null;
    [SerializeField] private GameObject holeFill = null;
    [SerializeField] private Transform holeTransform = null;
    /// <summary>
    /// Captured in Awake; SetHoleScaleMultiplier scales relative to it, so a factor of 2 doubles
    /// the original scale.
    /// </summary>
    private Vector3 defaultScale = Vector3.zero;

    [SerializeField] private CanvasGroup clickPrompt = null;

    private Action ClickEvent = null;

    protected override void Awake()
    {
        base.Awake();
        // Must be captured before any SetHoleScaleMultiplier call, otherwise the hole is scaled
        // from zero.
        defaultScale = holeTransform.localScale;
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }

    [Sirenix.OdinInspector.Button]
    public void TeacherGoToMiddle()
    {   
        SetHoleScaleMultiplier(1);
        TweenTeacher(teacherCenterPivot.localPosition, centerSpeechBubble, Vector3.one, middleSprite, false);
    }

    [Sirenix.OdinInspector.Button]
    public void TeacherGoLeft()
    {
        SetHoleScaleMultiplier(1);
        // An x scale of -1 mirrors both the teacher and the click prompt horizontally for the left
        // side.
        TweenTeacher(teacherLeftPivot.localPosition, leftSpeechBubble, new Vector3(-1,1,1), sideSprite, true);
    }

    [Sirenix.OdinInspector.Button]
    public void TeacherRight()
    {
        SetHoleScaleMultiplier(1);
        TweenTeacher(teacherRightPivot.localPosition, rightSpeechBubble, Vector3.one, sideSprite, true);
    }

    public void SetHoleScaleMultiplier(float factor)
    {
        holeTransform.localScale = defaultScale * factor;
    }

    private void TweenTeacher(Vector3 destination, TeacherSpeechBubble bubble, Vector3 scale, Sprite sprite, bool useHole)
    {
        if (currentSpeechBubble != null)
        {
            currentSpeechBubble.Hide();
        }

        teacher.DOLocalMove(destination, transitionDuration).SetUpdate(true);
        // The sprite and flip swap at 0.25 seconds, halfway through the move, so the change
        // happens mid-travel.
        DOVirtual.DelayedCall(transitionDuration / 2, () =>
        {
            teacherImage.sprite = sprite;
            teacher.localScale = scale;
            clickPrompt.transform.localScale = scale;
        });

        // Side positions show the hole and side eyes; the center shows the fill and center eyes
        // instead.
        hole.SetActive(useHole);
        holeFill.SetActive(!useHole);

        sideEyes.SetActive(useHole);
        centerEyes.SetActive(!useHole);

        currentSpeechBubble = bubble;
    }

    public void Say(string toSay, Action callback = null)
    {
        if (currentSpeechBubble == null) {
            return;
        }
        currentSpeechBubble.Hide();
        currentSpeechBubble.Say(toSay, callback);
    }

    public void Show()
    {
        SetPanelExpanded(true, false);
    }

    public void MoveToCenter()
    {
        // Moves to the parent's local origin, while MoveTo takes a world-space position.
        GetComponent<RectTransform>().DOLocalMove(Vector3.zero, transitionDuration).SetUpdate(true);
    }

    public void MoveTo(Vector3 destination)
    {
        GetComponent<RectTransform>().DOMove(destination, transitionDuration).SetUpdate(true);
    }

    protected override void OnClose()
    {
        // Closing returns the bubble to center and the teacher to the middle pose.
        MoveToCenter();
        TeacherGoToMiddle();
    }

    public override void ApplyCachedInformation()
    {

    }

    private void Update()
    {
        if (!IsExpanded)
        {
            return;
        }
        // Clicking/pressing confirm button will trigger the event and fade away the clickprompt.
        if (Input.GetMouseButton(0) || inputInformation.GetButton(confirmKey, true))
        {
            HandleClick();
        }
    }

    public void HandleClick()
    {
        // With no armed event, a click does nothing and the prompt is left as it is.
        if (ClickEvent != null)
        {
            ClickEvent();
            clickPrompt.DOFade(0, transitionDuration).SetUpdate(true);
        }
        ClickEvent = null;
    }
    public void ShowClickPrompt()
    {
        clickPrompt.DOFade(1, transitionDuration).SetUpdate(true);
    }

    public void GenericClickableHint(string text, Action _clickCallback)
    {
        // Waits half a transition before speaking so the text starts partway through a teacher
        // move started just before.
        DOVirtual.DelayedCall(transitionDuration / 2, () =>
        {
            Say(text, () =>
            {
                ShowClickPrompt();
                // Armed only after the speech callback fires, so clicks made while the text is
                // still being said do nothing.
                ClickEvent = _clickCallback;
            });
        });
    }
}
