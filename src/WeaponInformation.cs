/*
 * Data asset describing one weapon: base stats, sprites, sounds, prefabs, muzzle and sight-check
 * settings, and keys for localized text. Almost every member passes a serialized field straight
 * through. The text members resolve their keys through Loca, and Icon and Name repeat WeaponIcon
 * and WeaponName for the entry interfaces.
 */
using UnityEngine;

public class WeaponInformation : ScriptableObject, IEncyclopediaEntry, IFlavourText
{
    [SerializeField]
    private string id;
    [SerializeField]
    private string description;

    [SerializeField]
    private float animationSpeed = 0.5f;

    [SerializeField]
    private PixelExplosion _bulletShell;
    [SerializeField]
    private Sprite[] animationSprites;
    [SerializeField]
    private BaseWeaponStats baseStats;
    [SerializeField]
    private string flavourText;
    [SerializeField]
    private GameObject bulletPrefab;
    [SerializeField]
    private bool flipFacingAxis;
    [SerializeField]
    private int itemRank;
    [SerializeField]
    private bool justHitTargetedEnemy;
    [SerializeField]
    private VariableSound meleeSound;
    [SerializeField]
    private Vector3 muzzlePosition;
    [SerializeField]
    private VariableSound pickUpSound;
    [SerializeField]
    private bool showMeleeTrail = true;
    [SerializeField]
    private VariableSound shootSound;
    [SerializeField]
    private LayerMask sightCheckNegationMask;
    [SerializeField]
    private bool useSightCheckNegation;
    [SerializeField]
    private bool useMuzzleFlash = true;
    [SerializeField]
    private Sprite weaponIcon;
    [SerializeField]
    private GameObject weaponWorldRepresentationPrefab;
    [SerializeField]
    private bool dealsAllwaysDamage;
    [SerializeField]
    private bool animateOnlyWhenShooting;

    public string FlavourText
    {
        get
        {
            // A missing localization key gives an empty string, so callers can detect absent
            // flavour text with an empty check.
            if(Loca.exists(flavourText) == false)
            {
                return string.Empty;
            }

            return Loca.Get(this.flavourText);
        }
    }

    public bool ShowMeleeTrail
    {
        get { return showMeleeTrail; }
        // This asset is shared by every weapon that references it, so setting this changes the
        // trail for all of them, and in the editor the change stays on the asset.
        set { showMeleeTrail = value; }
    }

    public bool DealsAllwaysDamage => dealsAllwaysDamage;

    public bool UseMuzzleFlash => useMuzzleFlash;

    public Vector3 MuzzlePosition => muzzlePosition;

    public bool JustHitTargetedEnemy => justHitTargetedEnemy;

    /// <summary>
    /// The id doubles as the localization key under the "weapons/" prefix.
    /// </summary>
    public string WeaponName => Loca.Get("weapons/" + id);

    public Sprite WeaponIcon => weaponIcon;

    public GameObject BulletPrefab
    {
        get { return bulletPrefab; }
    }

    public PixelExplosion BulletShell
    {
        get
        {
            return this._bulletShell;
        }
    }

    public int WeaponRank
    {
        get { return itemRank; }
    }

    public VariableSound ShootSound => shootSound;

    public VariableSound MeleeSound
    {
        get { return meleeSound; }
    }

    public VariableSound PickUpSound
    {
        get { return pickUpSound; }
    }

    public bool FlipFacingAxis
    {
        get { return flipFacingAxis; }
    }

    public GameObject WeaponWorldRepresentationPrefab => weaponWorldRepresentationPrefab;

    public BaseWeaponStats BaseStats => baseStats;

    public bool UseSightCheckNegation => useSightCheckNegation;

    public LayerMask SightCheckNegationMask => sightCheckNegationMask;

    public Sprite[] AnimationSprites
    {
        get
        {
            return this.animationSprites;
        }
    }

    public float AnimationSpeed => animationSpeed;

    public bool AnimateOnlyWhenShooting => animateOnlyWhenShooting;

    public string Id
    {
        get
        {
            return id;
        }
    }

    public Sprite Icon
    {
        get
        {
            return this.WeaponIcon;
        }
    }

    public string Name
    {
        get
        {
            return this.WeaponName;
        }
    }

    public string Description
    {
        get
        {
            // Unlike FlavourText, this looks the key up without an existence check, and the stored
            // description is itself a key under the "weapons/" prefix.
            return Loca.Get("weapons/" + description);
        }
    }
}
