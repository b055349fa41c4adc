/*
 * Node in a specialization's unlock tree. ApplyItem takes one unlock object, its specialization
 * and the level needed, and decides whether the node is initial, locked and signature. From that
 * it picks background sprites, size, colors, connection lines and an item icon chosen by the
 * object's concrete type. Select, highlight and deselect are passed to the parent MetaTreePanel
 * and toggle a highlight object. The panel then calls TrySetAsStartingItem, SetAsFirstNode,
 * SetVisuallyLocked or PlayUnlockingAnimation to adjust a node that ApplyItem has already set up.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MetaTreeNode : AbstractSelectableIcon
{
    [SerializeField]
    protected GameObject HighLightObject;
    [SerializeField]
    protected LayoutElement layout;

    /// <summary>
    /// Resolved in Awake from the parents, so Select, Highlight and Deselect need the node to live
    /// under a MetaTreePanel.
    /// </summary>
    private MetaTreePanel metaTreePanel;

    [SerializeField]
    private TextMeshProUGUI levelField;
    [Header("Standard Unlock")]
    [SerializeField]
    private Sprite standardBackgroundImage;

    [SerializeField]
    private Sprite standardBackgroundFillImage;

    [SerializeField]
    private Vector2 standardSize;

    [SerializeField]
    private Sprite standardHighlightSprite;
    [Header("Signature Unlock")]
    [SerializeField]
    private Sprite signatureBackgroundImage;

    [SerializeField]
    private Sprite signatureBackgroundFillImage;

    [SerializeField]
    private Vector2 signatureSize;

    [SerializeField]
    private Sprite signatureHighlightSprite;
    [SerializeField]
    private GameObject signatureInnerBackground;
    /// <summary>
    /// Overwritten with the specialization color on every ApplyItem, so the inspector value only
    /// lasts until the first call.
    /// </summary>
    [SerializeField]
    private Color unlockedColor;
    [SerializeField]
    private Color lockedColor;
    [Header("Weapon")]
    [SerializeField]
    private Sprite weaponBackground;

    [SerializeField]
    private Sprite weaponLockedBackground;
    [SerializeField]
    private Color weaponBackgroundColor;
    [Header("Base Item")]
    [SerializeField]
    private Sprite baseItemBackground;

    [SerializeField]
    private Sprite baseItemLockedBackground;
    [SerializeField]
    private Color baseItemBackgroundColor;
    [Header("Power")]
    [SerializeField]
    private Sprite powerBackground;

    [SerializeField]
    private Sprite powerLockedBackground;
    [Header("Leader Buff")]
    [SerializeField]
    private Sprite leaderBuffBackground;

    [SerializeField]
    private Sprite leaderBuffLockedBackground;
    [Header("Modifier")]
    [SerializeField]
    private Color modifierBackgroundColor;
    [Header("Skin")]
    [SerializeField]
    private Sprite skinBackground;

    [SerializeField]
    private Sprite skinLockedBackground;
    [SerializeField]
    private Color skinBackgroundColor;

    [Header("Connection")]
    [SerializeField]
    private GameObject unlockedConnection;

    [SerializeField]
    private GameObject lockedConnection;
    [Header("Staring Item")]
    [SerializeField]
    private Image startingTextBackground;

    [SerializeField]
    private TextMeshProUGUI startingField;
    [Header("References")]
    [SerializeField]
    private Image backgroundField;

    [SerializeField]
    private Image unlockedBackgroundField;

    [SerializeField]
    private GameObject itemObject;

    [SerializeField]
    private Image ItemBackgroundField;

    [SerializeField]
    private Image ItemField;

    [SerializeField]
    private Image LockedOverlayField;

    [SerializeField]
    private CanvasGroup newBadge;

    /// <summary>
    /// Set together with MyObject by ApplyItem; TrySetAsStartingItem reads its color, so it must
    /// run after ApplyItem.
    /// </summary>
    public RunSpecialization Specialization
    {
        get;
        private set;
    }


    public ScriptableObject MyObject
    {
        get;
        private set;
    }


    protected override void Awake()
    {
        base.Awake();
        metaTreePanel = GetComponentInParent<MetaTreePanel>();
    }


    public override void Select()
    {
        metaTreePanel.SelectItem(this);
        HighLightObject.SetActive(true);
    }


    public override void Highlight()
    {
        metaTreePanel.HighlightItem(this);
        HighLightObject.SetActive(true);
    }


    public override void Deselect()
    {
        metaTreePanel.DeselectItem();
        HighLightObject.SetActive(false);
    }


    public void ApplyItem(ScriptableObject _object, RunSpecialization _specialization, int levelNeeded)
    {
        MyObject = _object;
        Specialization = _specialization;

        // Initial objects count as signature and are never locked, even when IsAvailable returns
        // false. A null object is never locked or signature, but it is still passed to IsInitial.
        bool initial = Specialization.IsInitial(MyObject);
        bool locked = _object != null && !Specialization.IsAvailable(MyObject) && !initial;
        bool signature = _object != null && (Specialization.IsSignature(MyObject) || initial);

        levelField.text = levelNeeded.ToString();
        unlockedColor = _specialization.SpecializationColor;

        backgroundField.sprite = signature ? signatureBackgroundImage : standardBackgroundImage;
        backgroundField.SetNativeSize();
        layout.preferredWidth = signature ? signatureSize.x : standardSize.x;
        layout.preferredHeight = signature ? signatureSize.y : standardSize.y;
        // The base background always takes lockedColor; the unlocked look comes from the fill
        // image drawn over it, whose alpha shows or hides the unlock.
        backgroundField.color = lockedColor;

        selectionImageField.sprite = signature ? signatureHighlightSprite : standardHighlightSprite;
        selectionImageField.SetNativeSize();
        signatureInnerBackground.SetActive(signature);

        unlockedBackgroundField.sprite = signature ? signatureBackgroundFillImage : standardBackgroundFillImage;
        unlockedBackgroundField.color = unlockedColor;
        unlockedBackgroundField.SetNativeSize();
        unlockedBackgroundField.DOKill();
        // A zero-duration fade sets the fill alpha at once: 0 when locked, 1 otherwise. DOKill
        // first stops any unlock fade still running on it.
        unlockedBackgroundField.DOFade(locked ? 0 : 1, 0f);

        lockedConnection.SetActive(locked);
        unlockedConnection.SetActive(!locked);

        LockedOverlayField.gameObject.SetActive(locked);

        // Reset to white before the type checks because the power and leader buff branches set no
        // color and would otherwise keep the tint from an earlier ApplyItem.
        ItemBackgroundField.color = Color.white;


        itemObject.SetActive(true);
        // Types are tested in order and the first match wins; an object of none of these types,
        // null included, hides the whole item icon group.
        if (MyObject is WeaponInformation)
        {
            WeaponInformation weapon = MyObject as WeaponInformation;
            ItemBackgroundField.sprite = weaponBackground;
            LockedOverlayField.sprite = weaponLockedBackground;
            ItemField.sprite = weapon.WeaponIcon;
            ItemBackgroundField.color = weaponBackgroundColor;
        }
        else if (MyObject is BaseItemDefinition)
        {
            BaseItemDefinition item = MyObject as BaseItemDefinition;
            ItemBackgroundField.sprite = baseItemBackground;
            LockedOverlayField.sprite = baseItemLockedBackground;
            ItemField.sprite = item.Icon;
            ItemBackgroundField.color = baseItemBackgroundColor;
        }
        else if (MyObject is SpecialPowerDefinition)
        {
            SpecialPowerDefinition item = MyObject as SpecialPowerDefinition;
            ItemBackgroundField.sprite = powerBackground;
            LockedOverlayField.sprite = powerLockedBackground;
            ItemField.sprite = item.Icon;
        }
        else if (MyObject is AbstractCharacterBoostEffect)
        {
            AbstractCharacterBoostEffect item = MyObject as AbstractCharacterBoostEffect;
            ItemBackgroundField.sprite = leaderBuffBackground;
            LockedOverlayField.sprite = leaderBuffLockedBackground;
            ItemField.sprite = item.Icon;
        }
        else if (MyObject is CharacterSkinDefinition)
        {
            CharacterSkinDefinition item = MyObject as CharacterSkinDefinition;
            ItemBackgroundField.sprite = skinBackground;
            LockedOverlayField.sprite = skinLockedBackground;
            ItemField.sprite = item.CharacterSkin;
            ItemBackgroundField.color = skinBackgroundColor;
        }
        else if (MyObject is AbstractRunModifier)
        {
            AbstractRunModifier item = MyObject as AbstractRunModifier;
            ItemBackgroundField.sprite = baseItemBackground;
            LockedOverlayField.sprite = baseItemLockedBackground;

            ItemField.sprite = item.Icon;
            ItemBackgroundField.color = modifierBackgroundColor;

        }
        else
        {
            itemObject.SetActive(false);
        }


        // Runs after every branch, the hidden one included, so each image takes the size of the
        // sprite it now holds.
        ItemBackgroundField.SetNativeSize();
        LockedOverlayField.SetNativeSize();
        ItemField.SetNativeSize();
    }

    public void TrySetAsStartingItem()
    {
        // Only base items and powers get a label. The text key depends on which of the two the
        // object is, and the label, tinted with the specialization color, takes the place of the
        // level number.
        if (MyObject is BaseItemDefinition || MyObject is SpecialPowerDefinition)
        {
            startingField.text = Loca.Get((MyObject is BaseItemDefinition) ? "interface/starting_item" : "interface/starting_power");
            startingTextBackground.color = Specialization.SpecializationColor;

            levelField.gameObject.SetActive(false);
            startingTextBackground.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Both connection lines are hidden whatever the node's locked state, so the first node shows
    /// no link to a predecessor.
    /// </summary>
    public void SetAsFirstNode()
    {
        lockedConnection.SetActive(false);
        unlockedConnection.SetActive(false);
    }

    /// <summary>
    /// Hides the fill at once so PlayUnlockingAnimation can fade it back in.
    /// </summary>
    public void SetVisuallyLocked()
    {
        unlockedBackgroundField.DOKill();
        unlockedBackgroundField.DOFade(0f, 0f);
    }


    /// <summary>
    /// The fill and the new badge fade to full over the same duration; only the fill's earlier
    /// tweens are killed first.
    /// </summary>
    public void PlayUnlockingAnimation(float duration)
    {
        unlockedBackgroundField.DOKill();
        unlockedBackgroundField.DOFade(1f, duration);

        newBadge.DOFade(1f, duration);
    }
}
