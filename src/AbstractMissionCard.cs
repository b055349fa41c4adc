/*
 * Mission card shown in a missions panel. It passes select, highlight and deselect to the parent
 * MissionsPanel found in Awake, and fills its title and picture from an IMission. SetupAnimation
 * hides the card and picks a random target near its laid-out spot. It then moves the card to a
 * start marker and, after a delay, tweens it into place while fading it in. Disabled blocks the
 * three input handlers but not the animation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractMissionCard : AbstractSelectableIcon
{
    [Header("Transition")]
    [SerializeField]
    protected Transform tweenTransform;

    [SerializeField]
    protected Transform tweenStartPosition;

    [SerializeField]
    protected Transform maxOffsetReference;

    [SerializeField]
    protected CanvasGroup canvasGroup;

    [SerializeField]
    private float cardPositionDuration;

    [SerializeField]
    private Ease cardPositionEase;

    [SerializeField]
    private float cardAlphaDuration;

    [SerializeField]
    private Ease cardAlphaEase;
    [Header("Information")]
    [SerializeField]
    protected TextMeshProUGUI missionTitleField;

    [SerializeField]
    protected Image missionImageField;
    [Header("Sound")]
    [SerializeField]
    protected VariableSound placingSound;

    /// <summary>
    /// Found once in Awake through GetComponentInParent, so the card must sit under a MissionsPanel
    /// before Select, Highlight or Deselect run.
    /// </summary>
    private MissionsPanel missionsPanel;

    public IMission Mission { get; set; }
    public bool Disabled { get; set; }
    public bool DisableHorizontalVariation { get; set; }



    protected override void Awake()
    {
        base.Awake();
        missionsPanel = GetComponentInParent<MissionsPanel>();
    }

    public override void Select()
    {
        if (Disabled) { return; }

        missionsPanel.SelectItem(this);

        if (placingSound != null)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(placingSound);
        }
    }

    public override void Highlight()
    {
        if (Disabled) { return; }

        missionsPanel.HighlightItem(this);
    }


    public override void Deselect()
    {
        if (Disabled) { return; }

        missionsPanel.DeselectItem();
    }

    public virtual void ApplyMission(IMission _mission)
    {
        Mission = _mission;

        missionTitleField.text = Mission.Name.ToUpper();

        // A mission without a picture leaves the image with whatever sprite it already had.
        if (Mission.Picture != null)
        {
            missionImageField.sprite = Mission.Picture;
            missionImageField.SetNativeSize();
        }
    }


    public virtual void SetupAnimation(float delay)
    {
        canvasGroup.alpha = 0f;

        // The gap between the laid-out position and the reference bounds the jitter; a gap of (20,
        // 10) lets the target move up to ±10 vertically and ±20 horizontally.
        Vector3 _maxOffset = tweenTransform.localPosition - maxOffsetReference.localPosition;
        Vector3 _targetPos = tweenTransform.localPosition;
        _targetPos.y += Random.Range(-_maxOffset.y, _maxOffset.y);
        if (!DisableHorizontalVariation)
        {
            _targetPos.x += Random.Range(-_maxOffset.x, _maxOffset.x);
        }

        // The target was read from the layout position before this move, so the jitter is relative
        // to the layout spot and not to the start marker.
        tweenTransform.localPosition = tweenStartPosition.localPosition;

        TweenCallback DoAnimation = () =>
        {
            tweenTransform.DOKill();
            tweenTransform.DOLocalMove(_targetPos, cardPositionDuration).SetEase(cardPositionEase);

            canvasGroup.DOKill();
            canvasGroup.DOFade(1, cardAlphaDuration).SetEase(cardAlphaEase);

            if (placingSound != null)
            {
                GameObjectSingleton<SoundSpawner>.Instance.PlaySound(placingSound);
            }
        };

        // The final true makes the delay ignore Time.timeScale.
        DOVirtual.DelayedCall(delay, DoAnimation, true);
    }
}
