/*
 * Plays a one-shot burst over a power's portrait each time its usable reports a use. The panel
 * creates one per slot in a separate overlay container. It calls AssignUsable to hook the usable
 * and energy events, and sets followTarget so Update keeps the overlay on the portrait every
 * frame. RemoveAnimation keeps it invisible between uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPowerReadyFeedback : MonoBehaviour
{
    public RectTransform followTarget { get; set; }

    [SerializeField] private EnergyType energy;
    private Usable usable;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private Image imageField;
    [SerializeField] private Sprite defaultImage;
    [SerializeField] private VariableSound useSound;

    [Header("Power Used")]
    [SerializeField] private Sprite usedImage;
    [SerializeField] private float usedStartingAlpha;
    [SerializeField] private float usedDuration;
    [SerializeField] private float usedMaxScale;
    [SerializeField] private Ease usedEase;
    [SerializeField] private Ease fadeInEase;


    private RectTransform rect;
    private Tween mainTween;
    private bool hasMaximumTokens;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        RemoveAnimation();
    }

    public void AssignUsable(Usable _usable, EnergyType _energy)
    {
        // Unhooks the previous usable and energy first, so a reassignment never leaves the overlay
        // listening to two sources.
        RemoveOldEnergy();
        usable = _usable;
        energy = _energy;
        if (usable != null)
        {
            usable.WasUsed += OnWasUsed;
        }

        if (energy != null)
        {
            energy.AvailableTokensChanged += AvailableTokensChanged;
        }
    }

    private void OnDestroy()
    {
        RemoveOldEnergy();
    }

    void OnWasUsed(Usable _usable)
    {
        // Kills any running burst first, so quick repeated uses restart from scale zero instead of
        // stacking tweens.
        RemoveAnimation();
        UsedAnimation();
    }

    void AvailableTokensChanged(IUsageToken usageToken, int oldTokens)
    {
        // Tracks whether the energy is full: the flag clears once tokens drop below MaxAmount and
        // sets once they reach it, and a MaxAmount of zero never counts as full.
        if (hasMaximumTokens)
        {
            if (energy.AvailableTokens < energy.MaxAmount)
            {
                hasMaximumTokens = false;
                return;
            }
        }
        else
        {
            if (energy.AvailableTokens >= energy.MaxAmount && energy.MaxAmount > 0)
            {
                hasMaximumTokens = true;
            }
        }
    }

    private void RemoveOldEnergy()
    {
        if (usable != null)
        {
            usable.WasUsed -= OnWasUsed;
        }

        if (energy != null)
        {
            energy.AvailableTokensChanged -= AvailableTokensChanged;
        }
    }

    private void UsedAnimation()
    {
        if (useSound != null)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(useSound);
        }
        imageField.sprite = usedImage;
        canvasGroup.alpha = usedStartingAlpha;
        rect.localScale = Vector3.zero;
        // Both tweens run in unscaled time, so the burst plays even while the game is paused. For
        // example, a usedDuration of 0.6 grows the image from zero to usedMaxScale over 0.6 s,
        // while the fade to zero waits 0.3 s and then takes 0.3 s.
        mainTween = rect.DOScale(usedMaxScale, usedDuration).SetEase(usedEase).SetUpdate(true);
        canvasGroup.DOFade(0, usedDuration / 2).SetEase(fadeInEase).SetDelay(usedDuration / 2).SetUpdate(true);
    }

    private void RemoveAnimation()
    {
        mainTween?.Kill();
        // The fade tween is not stored, so it is killed through the canvas group.
        canvasGroup.DOKill();
        canvasGroup.alpha = 0;
        rect.localScale = Vector3.zero;
    }

    private void Update()
    {
        if (followTarget == null) return;
        rect.position = followTarget.position;
    }
}
