/*
 * Base for abilities that cost tokens. Subclasses call NotifyUse on use, which raises BeforeUsed
 * and may make the use free through a buff roll. Otherwise it charges RequiredAmountOfTokens from
 * TokenType, stamps the use time and raises WasUsed. The price is the serialized cost minus
 * TokenPriceReduction, kept at zero or more, and either change pushes the new cap into an
 * EnergyType provider.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class Usable : MonoBehaviour
{
    public event Action<Usable> BeforeUsed;
    public event Action<Usable> WasUsed;
    public event Action<Usable> OnUsedForFree;
    public event Action<Usable> OnFinishedUsing;
    public event Action OnNotEnoughEnergy;
    private IBuffAccounting buffAccounting;


    [SerializeField] private int requiredAmountOfTokens;

    [SerializeField] private bool limitUsageDuringPause = true;

    /// <summary>
    /// When the provider is an EnergyType, its MaxAmount follows the reduced price and stored
    /// tokens are clamped to it. For example, cost 10 with reduction 3 gives max 7, so 9 stored
    /// tokens drop to 7.
    /// </summary>
    public int TokenPriceReduction {
        get { return tokenPriceReduction; }
        set {
            tokenPriceReduction = value;
            var energyType = tokenTypeProvider as EnergyType;
            if (energyType != null) {
                energyType.MaxAmount = RequiredAmountOfTokens;
                energyType.AvailableTokens = Mathf.Clamp(energyType.AvailableTokens, 0, energyType.MaxAmount);
            }
        }
    }

    public int OriginalRequiredAmountOfTokens {
        get { return requiredAmountOfTokens; }
    }

    public int RequiredAmountOfTokens {
        // The clamp keeps the price from going negative; for example, cost 4 with reduction 6
        // yields 0.
        get { return Mathf.Clamp(requiredAmountOfTokens - TokenPriceReduction, 0, int.MaxValue); }
        set {
            requiredAmountOfTokens = value;
            // Reassigning the reduction to itself reruns its setter, so the EnergyType cap follows
            // the new base cost.
            TokenPriceReduction = TokenPriceReduction;
        }
    }

    private int tokenPriceReduction;
    protected IUsageToken tokenType;

    public IUsageToken TokenType {
        // Caches the provider cast on first read unless AssignTokenType already set one. If the
        // provider does not implement IUsageToken, this stays null and the cast is retried on each
        // read.
        get { return tokenType ?? (tokenType = tokenTypeProvider as IUsageToken); }
    }

    [ValidateInput("IsValidTokenTypeProvider", "Token Type provider does not provide IUsageToken interface!", InfoMessageType = InfoMessageType.Error)]
    [SerializeField]
    private UnityEngine.Object tokenTypeProvider;

    [ValidateInput("IsUniqueUsableId", "ID not Unique!", InfoMessageType = InfoMessageType.Error)]
    [SerializeField]
    protected UsableMeta usableMeta;

    private PauseManager pauseManager;

    public UsableMeta Meta {
        get { return usableMeta; }
        set { usableMeta = value; }
    }

    #region UnityMethods

    protected virtual void Awake()
    {
        var possibleBuffSource = GetComponent<IBuffAccountingProvider>();
        if (possibleBuffSource != null) {
            buffAccounting = possibleBuffSource.BuffAccounting;
        }

        // Runs the setter chain once at startup so an EnergyType provider starts with the right
        // cap.
        RequiredAmountOfTokens = OriginalRequiredAmountOfTokens;
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
    }

    #endregion

    public bool WasUsedThisFrame {
        // Exact float comparison with Time.time holds only in the frame of the last recorded use.
        // The stamp is only written when limitUsageDuringPause is set.
        get { return lastUsedTimeStamp == Time.time; }
    }

    public void AssignTokenType(IUsageToken newTokenType)
    {
        tokenType = newTokenType;
    }

    protected void NotifyUse()
    {
        if (BeforeUsed != null) {
            BeforeUsed(this);
        }

        var shouldPayTokens = true;
        if (buffAccounting != null) {
            // The buff sum is compared with Random.value in 0..1, so a sum of 1 or more always
            // makes the use free. For example, 0.25 frees about one use in four.
            var buff = buffAccounting.ReadBuffSum(BuffType.NoCostChanceSum);
            if (UnityEngine.Random.value <= buff) {
                shouldPayTokens = false;
            }
        }

        if (!shouldPayTokens) {
            if (OnUsedForFree != null) {
                OnUsedForFree(this);
            }
        }

        if (shouldPayTokens) {
            TokenType.UseTokens(RequiredAmountOfTokens);
        }

        if (limitUsageDuringPause) {
            lastUsedTimeStamp = Time.time;
        }

        // WasUsed is raised for both free and paid uses, after the tokens have been spent.
        if (WasUsed != null) {
            WasUsed(this);
        }
    }

    protected void NotifyFinishedUsing()
    {
        if (OnFinishedUsing != null) {
            OnFinishedUsing(this);
        }
    }

    public void NotEnoughEnergy()
    {
        // Searches the scene for the sound feedback on every call instead of caching it.
        var soundFeedback = FindObjectOfType<NoEnergySoundFeedback>();
        if (soundFeedback != null) {
            soundFeedback.TryPlaySound();
        }
        
        if (OnNotEnoughEnergy != null) {
            OnNotEnoughEnergy();
        }
    }

    private float lastUsedTimeStamp;
    
    public virtual void Selected()
    {
    }
}
