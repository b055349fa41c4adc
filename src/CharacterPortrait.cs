/*
 * Keeps one party member's portrait slot in sync with that character's level, experience, health,
 * equipped weapon and leader status, and passes selection and highlight on to the character panel
 * and the survivor upgrader. Awake caches the shared singletons and subscribes to GUI state and
 * leader changes, but the portrait stays unbound until SetCharacter is called. SetCharacter
 * subscribes to the character's stats events and pushes each current value once, so the display is
 * correct before any event fires. OnDestroy removes every subscription that Awake and SetCharacter
 * added.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;
using Pathfinding;
using I2.Loc;

public class CharacterPortrait : AbstractSlotIcon
{
    

    [Header("Character")]
    [SerializeField] Image characterField;
    [SerializeField] GameObject gameplayButton;
    [SerializeField] Transform characterBubblePivot;

    [Header("Experience")]
    [SerializeField] GameObject characterExpObject;
    [SerializeField] Image characterExpBar;
    [SerializeField] float expTweenDuration = 0.1f;
    [Header("HealthDisplay")]
    [SerializeField] Image HealthImageField;
    [SerializeField] GameObject DeadOverlay;

    /// <summary>
    /// Maps a remaining-health percentage to the tint of the health image while the character is
    /// alive.
    /// </summary>
    [SerializeField] HealthThresholdGroup healthThresholdGroup;
    [SerializeField] Color deadColor;

    [Header("Character Badges")]
    [SerializeField] Image characterLevelBadge;
    [SerializeField] TextMeshProUGUI characterLevelText;
    [SerializeField] TextMeshProUGUI characterOverLevelText;

    [SerializeField] CharacterBadgesList badgesList;

    
    [Header("Weapon")]
    [SerializeField] Inventory weaponInventory;
    [SerializeField] Image weaponImageField;
    [SerializeField] Image weaponBackgroundField;
    [SerializeField] CanvasGroup weaponCanvasGroup;
    [SerializeField] Transform weaponBubblePivot;
    [SerializeField] Sprite noWeaponBackgroundSprite;
    /// <summary>
    /// Taken from the background image's sprite as set in the scene, so UpdateWeapon can switch
    /// back to it after showing the no-weapon background.
    /// </summary>
    Sprite hasWeaponBackgroundSprite;
    [SerializeField] Image rarityIconFieldField;

    [Header("Tween")]
    [SerializeField] float weaponShowDuration;

    [SerializeField] Ease weaponShowEase;

    /// <summary>
    /// Set by UpdateWeapon from an inventory search; it is null while the character holds no
    /// weapon.
    /// </summary>
    [HideInInspector] public InventoryWeapon EquippedWeapon;
    [HideInInspector] public CharacterBehaviour CharacterReference;


    GUIStateManager guiStateManager;
    CharacterPanel characterPanel;

    ProCamera2D cam;
    /// <summary>
    /// Button colours saved at Awake so the permanent highlight can be built from them and later
    /// undone.
    /// </summary>
    ColorBlock originalColorBlock;
    LeaderManager leaderManager;
    SurvivorUpgrader upgrader;



    /// <summary>
    /// Set to true only while the leader manager's current leader is the bound character; it is
    /// refreshed on each leader event and when a character is bound.
    /// </summary>
    public bool isLeader { get; set; }

    protected override void Awake()
    {
        base.Awake();

        characterPanel = GetComponentInParent<CharacterPanel>();

        // The weapon layer starts hidden until ShowWeapon(true) is called.
        weaponCanvasGroup.alpha = 0;
        hasWeaponBackgroundSprite = weaponBackgroundField.sprite;

        cam = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ProCamera2D>();

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        
        // Must be captured before any permanent highlight changes MyButton.colors, or the
        // highlight could not be removed.
        originalColorBlock = MyButton.colors;

        leaderManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LeaderManager>();
        leaderManager.NewLeaderAssigned += OnNewLeaderAssigned;

        upgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorUpgrader>();

        // Applies the GUI state that is already current, because the event only reports later
        // changes.
        OnStateChange(guiStateManager.CurrentState);
        
    }

    /// <summary>
    /// Each removal is guarded, since Awake or SetCharacter may not have run or the singletons may
    /// already be gone.
    /// </summary>
    void OnDestroy()
    {
        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnStateChange;
        }
        if(CharacterReference!= null)
        {
            CharacterReference.Character.Stats.OnLevelChanged -= SetBadgeFromLevel;
            CharacterReference.Character.Stats.OnOverLevelChanged -= SetOverLevel;
            CharacterReference.Character.Stats.OnExpChanged -= UpdateExp;
            CharacterReference.Character.Stats.HealthChanged -= UpdateHealth;
            CharacterReference.Character.Stats.WeaponChanged -= OnWeaponChanged;
        }
        if(leaderManager != null)
            leaderManager.NewLeaderAssigned -= OnNewLeaderAssigned;
    }


    void OnNewLeaderAssigned(CharacterBehaviour leader)
    {
        isLeader = leader == CharacterReference;
    }

    /// <summary>
    /// The weapon background receives raycasts only in the Base state, and the gameplay button and
    /// experience bar are shown only in the Game state.
    /// </summary>
    void OnStateChange(GUIState state)
    {
        weaponBackgroundField.raycastTarget = state == GUIState.Base;

        gameplayButton.SetActive(state == GUIState.Game);
        characterExpObject.SetActive(state == GUIState.Game);

    }

    /// <summary>
    /// Tweens the bar's fill to exp divided by the experience needed for the next level; for
    /// example, 30 of 120 gives a fill of 0.25, reached over expTweenDuration with a sine ease.
    /// </summary>
    void UpdateExp(int exp)
    {
        characterExpBar.DOFillAmount((float)exp / CharacterReference.Character.Stats.RequiredExperienceForNextLevel, expTweenDuration).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// A missing or completely damaged character shows the dead overlay and deadColor, then returns
    /// early so no threshold colour replaces it.
    /// </summary>
    void UpdateHealth(float old, float curr)
    {
        if(CharacterReference == null || CharacterReference.IsCompletelyDamaged)
        {
            DeadOverlay.SetActive(true);
            HealthImageField.color = deadColor;
            return;
        }
        DeadOverlay.SetActive(false);

        float percentage = CharacterReference.Character.Stats.RemainingHealthPercentage;

        HealthImageField.color = healthThresholdGroup.GetColor(percentage);
    }

    /// <summary>
    /// Binds the portrait to a character by subscribing to its stats events and then calling each
    /// handler with the current value, so the portrait never waits for the first change.
    /// </summary>
    public void SetCharacter(CharacterBehaviour _character)
    {
        CharacterReference = _character;

        characterField.sprite = CharacterReference.Character.Representation.Skin.CharacterSkin;
        characterField.SetNativeSize();

        CharacterStats stats = CharacterReference.Character.Stats;

        stats.OnLevelChanged += SetBadgeFromLevel;
        stats.OnOverLevelChanged += SetOverLevel;
        SetBadgeFromLevel(stats.Level);
        SetOverLevel(stats.OverLevel);

        stats.OnExpChanged += UpdateExp;
        UpdateExp(stats.Experience);

        stats.HealthChanged += UpdateHealth;
        float health = stats.CurrentHealth;
        // The current health is passed as both old and new value, because only the present state
        // matters for the display.
        UpdateHealth(health, health);


        stats.WeaponChanged += OnWeaponChanged;
        UpdateWeapon();

        // Reads the current leader so isLeader is correct right after binding.
        OnNewLeaderAssigned(leaderManager.CurrentLeader);
    }

    void OnWeaponChanged(WeaponInstance weaponInstance)
    {
        UpdateWeapon();
    }

    /// <summary>
    /// Returns the first inventory weapon that is equipped and assigned to the bound character, or
    /// null if there is none.
    /// </summary>
    public InventoryWeapon FindMyWeapon()
    {
        foreach (IEquipable w in weaponInventory.EquipablesInInventory)
        {
            InventoryWeapon weapon = w as InventoryWeapon;

            if (weapon.IsEquipped && weapon.CharacterAssignedTo != null)
            {
                if (weapon.CharacterAssignedTo == CharacterReference)
                {
                    return weapon;
                }
            }
        }

        return null;
    }

    //Refreshes the background and icon to current weapon state
    public void UpdateWeapon()
    {
        EquippedWeapon = FindMyWeapon();
        

        // With no weapon, both the icon and the rarity marker are hidden and the background
        // switches to the empty-slot sprite.
        if (EquippedWeapon == null)
        {
            weaponImageField.enabled = false;
            rarityIconFieldField.enabled = false;
            weaponBackgroundField.sprite = noWeaponBackgroundSprite;
            return;
        }

        weaponImageField.enabled = true;
        weaponBackgroundField.sprite = hasWeaponBackgroundSprite;

        weaponImageField.sprite = EquippedWeapon.Icon;
        weaponImageField.SetNativeSize();
        // Runs after SetNativeSize, so the rotation check sees the icon's real size.
        weaponImageField.rectTransform.RotateIfImageTooHigh();


        // The rarity marker uses both the icon and the colour of the weapon type's rarity.
        rarityIconFieldField.enabled = true;
        rarityIconFieldField.sprite = EquippedWeapon.BuildInformation.WeaponType.Rarity.RarityIcon;
        rarityIconFieldField.color = EquippedWeapon.BuildInformation.WeaponType.Rarity.Color;
    }
    public void SetBadgeFromLevel(int level)
    {
        badgesList.GetAndSetImage(level, characterLevelBadge,characterLevelText);
        
    }

    /// <summary>
    /// The label is hidden for levels of zero or below; a level of 3 is shown as "+3".
    /// </summary>
    public void SetOverLevel(int level)
    {
        characterOverLevelText.gameObject.SetActive(level > 0);
        characterOverLevelText.text = "+" + level;
    }

    public void ShowWeapon(bool show)
    {
        weaponCanvasGroup.alpha = show ? 1 : 0;

        // Moves the inherited bubble anchor to the weapon pivot or the character pivot, so the
        // bubble points at whichever part is visible.
        bubbleAnchorPoint.transform.localPosition = show ? weaponBubblePivot.transform.localPosition : characterBubblePivot.transform.localPosition;
        
    }

    /// <summary>
    /// Selecting or deselecting clears the upgrader, and only Highlight hands it this portrait and
    /// its character.
    /// </summary>
    public override void Select()
    {
        characterPanel.SelectItem(this);

        upgrader.ClearItem();
    }

    public override void Highlight()
    {
        characterPanel.HighlightItem(this);

        upgrader.SetItem(this, CharacterReference);


    }

    public override void Deselect()
    {
        characterPanel.DeselectItem();
        upgrader.ClearItem();
    }

    /// <summary>
    /// The ColorBlock struct is copied, and its normal colour is replaced with the highlighted
    /// colour, so the button keeps looking highlighted when it is not hovered.
    /// </summary>
    public override void SetPermanentHighlight()
    {
        ColorBlock cb = originalColorBlock;
        cb.normalColor = originalColorBlock.highlightedColor;

        MyButton.colors = cb;
    }

    public override void RemovePermanentHighlight()
    {
        MyButton.colors = originalColorBlock;
    }

    /// <summary>
    /// Moves the camera only in the Game state and only for a bound character that is not
    /// completely damaged.
    /// </summary>
    public void ZoomToCharacter()
    {
        // The second check also catches a reference that is set but whose Equals reports null, as
        // a destroyed Unity object does.
        if (CharacterReference == null || CharacterReference.Equals(null))
        {
            return;
        }
        if(CharacterReference.IsCompletelyDamaged)
        {
            return;
        }
        if(guiStateManager.CurrentState != GUIState.Game)
        {
            return;
        }

        Vector3 ourPos = CharacterReference.Position;

        // True when the pathfinding graph returns a nearest node for the character's position.
        bool validNode = AstarPath.active.GetNearest(ourPos, NNConstraint.Default).node != null;

        ICharacterTarget currentTarget = CharacterReference.CurrentTarget;

        // The camera aims at the character itself when a node was found or it has no target, and
        // otherwise at its current target's position.
        Vector3 targetPosition = validNode || currentTarget == null ? ourPos : currentTarget.Position;

        // Moves the transform of the camera's first target, so the camera follows to the chosen
        // point.
        cam.CameraTargets[0].TargetTransform.position = targetPosition;
    }
}
