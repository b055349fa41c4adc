using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReloadingInfoBubble : AbstractInfoBubble
{
    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private float minimumReloadTime;
    
    [SerializeField]
    private float minimumDisplayTime;
    
    [SerializeField]
    private float closeDelay;

    private CharacterBehaviour character;
    private WeaponInstance currentWeapon;
    
    private Tween finishingTween;
    
    //Set before reloading ends, and allow ending after that
    //This because we dont want to close before the progress has completely filled up
    private bool hasDisplayedForMinDuration = false;
    //This bool is fluctuated based on what is the current reloading state according to the weapon
    private bool reloading = false;
    private Tween reloadingTween;
    private Tween minTimeTween;

    protected override void Awake()
    {
        base.Awake();

        character = GetComponentInParent<CharacterBehaviour>();
    }

    protected override void Start()
    {
        base.Start();

        character.Character.Stats.WeaponChanged += OnWeaponChanged;
        character.ReceivedDamage += OnCharacterRecievedDamage;

        OnWeaponChanged(character.Character.Stats.WeaponItemSlot);
    }

    private void OnDestroy()
    {
        finishingTween?.Kill();
        reloadingTween?.Kill();
        minTimeTween?.Kill();
        fillImage.DOKill();
        
        RemoveCharacter();
        RemoveOldWeaponListener();
    }

    private void RemoveCharacter()
    {
        if (character != null)
        {
            character.Character.Stats.WeaponChanged -= OnWeaponChanged;
            character.ReceivedDamage -= OnCharacterRecievedDamage;
        }
    }

    private void RemoveOldWeaponListener()
    {
        if (currentWeapon != null)
            currentWeapon.IsReloading -= OnStartReloading;
    }

    private void OnStartReloading()
    {
        float duration = currentWeapon.ReloadDuration;

        //Dont show panel for stupidly short reload times
        if (duration < minimumReloadTime)
            return;

        finishingTween?.Kill();
        reloadingTween?.Kill();
        minTimeTween?.Kill();

        hasDisplayedForMinDuration = false;
        reloading = true;

        //Reset and initiailize panel
        TryToExpand();
        fillImage.DOKill();
        fillImage.fillAmount = 0f;
        fillImage.DOFillAmount (1f, duration).SetEase (Ease.Linear);

        //Create finalizing events
        minTimeTween = DOVirtual.DelayedCall(minimumDisplayTime, MinDisplayTimeReached);
        reloadingTween = DOVirtual.DelayedCall(duration, FinishedReloading);
    }

    private void MinDisplayTimeReached()
    {
        hasDisplayedForMinDuration = true;

        if (reloading)
            return;
        
        reloadingTween?.Kill();
        minTimeTween?.Kill();
        
        finishingTween = DOVirtual.DelayedCall(closeDelay, () =>
        {
            SetPanelExpanded(false, false);
        });
    }

    private void FinishedReloading()
    {
        reloading = false;

        if (!hasDisplayedForMinDuration)
            return;

        reloadingTween?.Kill();
        minTimeTween?.Kill();

        finishingTween = DOVirtual.DelayedCall(closeDelay, () =>
        {
            SetPanelExpanded(false, false);
        });
    }

    private void OnWeaponChanged(WeaponInstance newWeapon)
    {
        RemoveOldWeaponListener();

        if (newWeapon == null)
            return;
        
        //Not having a gun will break it
        currentWeapon = newWeapon;
        
        currentWeapon.IsReloading += OnStartReloading;
    }

    private void OnCharacterRecievedDamage(IDamagable damagable, Damage damage)
    {
        //We do not want to check for reloading if a player is down
        if (!character.IsCompletelyDamaged)
        {
            return;
        }
        RemoveOldWeaponListener();
        RemoveCharacter();
    }
    
    public override void ApplyCachedInformation()
    {
        //Never activated in this way
    }
}
