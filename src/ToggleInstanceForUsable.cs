/*
 * A toggle tile for one Usable that adds a numbered hotkey, a shake when the usable reports too
 * little energy, and an optional button mode in which the toggle never stays on. specificSetup
 * wires the usable's events, AssignHotkeyId turns the hotkey on, and Update polls it every frame.
 */
using DG.Tweening;
using UnityEngine;

public class ToggleInstanceForUsable : AbstractToggleInstanceForUsable
{
    [SerializeField] private float shakeDuration = 1f;
    [SerializeField] private float shakeStrength = 10f;
    [SerializeField]
    private Color insufficientFundsColor;
    [Header("Not Enough Energy Shake")]
    [SerializeField]
    private Transform shakeContainer;

    private int abilityId;
    private string hotkey;

    private InputInformation inputInformation;

    private IUsageToken tokenType;
    [SerializeField]
    private bool behavesLikeButton;

    protected override void Awake()
    {
        base.Awake();

        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }

    public void AssignHotkeyId(string buttonKey, int id)
    {
        // An id of zero or less leaves the hotkey unset, and Update then skips polling. Otherwise
        // the key is the prefix plus the id, so "Slot" and 3 give "Slot3".
        if (id <= 0)
        {
            return;
        }

        abilityId = id;
        hotkey = buttonKey + abilityId.ToString();
    }

    protected override void specificSetup(Usable usable)
    {
        // Removing each handler before adding it keeps a repeated setup from subscribing twice.
        usable.WasUsed -= OnWasUsed;
        usable.WasUsed += OnWasUsed;

        usable.OnNotEnoughEnergy -= NotEnoughEnergyFeedback;
        usable.OnNotEnoughEnergy += NotEnoughEnergyFeedback;

        if(behavesLikeButton)
        {
             Toggle.group = null;
        }
    }

    private void OnWasUsed(Usable obj)
    {
        if(behavesLikeButton)
        {
             toggle.isOn = false;
        }
    }

    private void OnDestroy()
    {
        if (usable != null)
        {
            usable.WasUsed -= OnWasUsed;
            usable.OnNotEnoughEnergy -= NotEnoughEnergyFeedback;
        }
    }

    private void Update()
    {
        bool isUsableNotNull = (usable != null);

        if(behavesLikeButton && isUsableNotNull)
        {
            // This runs before the hotkey check, so in button mode a hotkey press always turns the
            // toggle on for the rest of the frame, and the next frame turns it off again.
            toggle.isOn = false;
        }

        if (abilityId <= 0)
        {
            return;
        }

        if (isUsableNotNull && inputInformation.GetButtonDown(hotkey))
        {
            toggle.isOn = !toggle.isOn;
            ForceRefresh();
        }
    }

    private void NotEnoughEnergyFeedback()
    {
        if (shakeContainer == null)
        {
            return;
        }

        shakeContainer.DOKill(false);

        // Killing the running tween without completing it and resetting the position to zero keeps
        // repeated shakes from drifting the container off its origin.
        shakeContainer.localPosition = Vector3.zero;
        shakeContainer.DOShakePosition(shakeDuration, shakeStrength, 
                                       10, 90f, false, true);
    }
}
