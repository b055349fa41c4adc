/*
 * Fills the popup that shows a character and its weapon, or a bare weapon, and can show a second
 * bubble comparing it with another weapon. Callers set the content with a SetCachedInformation
 * overload, then optionally a flip and a comparison weapon, before ApplyCachedInformation lays out
 * the bubble. Flipping moves the pivot, the anchor and the tail to mirrored positions, and Start
 * records the unflipped positions to restore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoBubble : AbstractInfoBubble {
    private CharacterPortrait cachedCharacter;
    private InventoryWeapon cachedWeapon;
    private bool cachedFlip;

    private PopupWeaponDisplay weaponDisplay;
    private PopupCharacterDisplay characterDisplay;
    private WeaponStatComparer weaponStatComparer;

    private InventoryWeapon cachedWeaponComparison;
    private CanvasScaler canvas;

    [SerializeField]
    private float ComparisonPivotOffset;

    [Header("Pivot")]
    [SerializeField]
    private RectTransform bubbleRect;
    [SerializeField]
    private Transform bubbleTarget;
    [SerializeField]
    private Transform bubbleTargetFlipped;
    private Vector3 bubbleTargetOriginalPos;

    [Header("Tail")]
    [SerializeField]
    private Transform tail;
    [SerializeField]
    private Transform tailTargetFlipped;
    private Vector3 tailOriginalPos;
    private Vector3 tailOriginalScale;

    private WeaponComparisonBubble weaponComparisonBubble;

    protected override void Awake() {
        base.Awake();
        weaponDisplay = GetComponent<PopupWeaponDisplay>();
        characterDisplay = GetComponent<PopupCharacterDisplay>();

        weaponStatComparer = GetComponent<WeaponStatComparer>();
        canvas = GetComponentInParent<CanvasScaler>();
        weaponComparisonBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponComparisonBubble>();


    }

    protected override void Start() {
        base.Start();
        // Captures the unflipped layout once, so ApplyCachedInformation can restore it after a
        // flipped display.
        bubbleTargetOriginalPos = bubbleTarget.localPosition;
        tailOriginalPos = tail.localPosition;
        tailOriginalScale = tail.localScale;
    }

    /// <summary>
    /// A pivot of (1,1) anchors the bubble by its top-right corner; the flipped (0,1) anchors it by
    /// its top-left, so it opens to the other side.
    /// </summary>
    private Vector2 standardPivot = new Vector2(1, 1);
    private Vector2 flippedPivot = new Vector2(0, 1);

    /// <summary>
    /// Both overloads clear the comparison weapon and the flip, so SetCachedFlip and
    /// SetCachedWeaponComparison must be called after them.
    /// </summary>
    public void SetCachedInformation(CharacterPortrait character) {
        cachedWeaponComparison = null;
        cachedCharacter = character;
        cachedWeapon = character.EquippedWeapon;
        cachedFlip = false;
    }

    public void SetCachedInformation(InventoryWeapon weapon) {
        cachedWeaponComparison = null;
        cachedCharacter = null;
        cachedWeapon = weapon;
        cachedFlip = false;
    }

    public void SetCachedFlip(bool flip) {
        cachedFlip = flip;
    }

    public override void ApplyCachedInformation() {
        bubbleRect.pivot = cachedFlip ? flippedPivot : standardPivot;
        bubbleTarget.localPosition = cachedFlip ? bubbleTargetFlipped.localPosition : bubbleTargetOriginalPos;

        tail.localPosition = cachedFlip ? tailTargetFlipped.localPosition : tailOriginalPos;
        // Flipping takes the tail's position and scale from the flipped marker transform, so a
        // negative scale there mirrors the tail.
        tail.localScale = cachedFlip ? tailTargetFlipped.localScale : tailOriginalScale;


        // The weapon display gets the character holding the comparison weapon, or null when there
        // is no comparison.
        CharacterBehaviour user = null;
        if (cachedWeaponComparison != null) {
            user = cachedWeaponComparison.CharacterAssignedTo;
        }

        characterDisplay.ApplyCharacter(cachedCharacter);
        weaponDisplay.ApplyWeapon(cachedWeapon, user);

        if (cachedWeaponComparison == null) {
            weaponComparisonBubble.Hide();
        } else {
            // Multiplies by the canvas scale so the offset stays in canvas units; e.g. an offset
            // of 300 at scale 0.5 places the comparison bubble 150 world units to the left.
            float scale = canvas.transform.localScale.x;
            weaponComparisonBubble.SetTarget(this.transform.position + ComparisonPivotOffset * scale * Vector3.left);
            weaponComparisonBubble.SetCachedInformation(cachedWeaponComparison);
        }

        // Called even without a comparison, in which case it receives null as the second weapon.
        weaponStatComparer.CompareWeapon(cachedWeapon, cachedWeaponComparison);
    }

    public void SetCachedWeaponComparison(InventoryWeapon weapon) {
        cachedWeaponComparison = weapon;
    }

    /// <summary>
    /// Hides the comparison bubble with this one, since it is positioned and filled only from here.
    /// </summary>
    protected override void OnClose() {
        weaponComparisonBubble.Hide();
    }
}
