/*
 * Keeps the weapon drawn on a character in step with the equipped weapon. Start subscribes to the
 * stats' WeaponChanged event and applies the current weapon. Each change hides the weapon, shows
 * its icon sprite, or instantiates its world prefab under the renderer's object. Icon weapons
 * cycle through AnimationSprites. They advance every frame in Update, or one step per HasShot
 * event when AnimateOnlyWhenShooting is set.
 */
using UnityEngine;

public class InventoryIngameRepresentation : MonoBehaviour
{
    private Character             character;
    private GameObject            reprInstance;
    [SerializeField] private SpriteRenderer weaponRenderer;
    private  GameObject            weaponTarget;
    
    private WeaponInstance        myWeaponInstance;
    
    private int                   spriteIndex;
    
    private float                 lastFrame;
    private float                 animationSpeed;

    private void Start()
    {
        weaponTarget = weaponRenderer.gameObject;

        var characterBehaviour = GetComponent<CharacterBehaviour>();
        character = characterBehaviour.Character;
        characterBehaviour.Character.Stats.WeaponChanged += OnWeaponChanged;

        var equippedWeapon = characterBehaviour.Character.Stats.WeaponItemSlot;

        if (equippedWeapon != null)
        {
            OnWeaponChanged(equippedWeapon);
        }
    }

    private void OnDestroy()
    {
        // character is only assigned in Start, so this guard covers a component destroyed before
        // Start ran.
        if (character?.Stats != null)
        {
            character.Stats.WeaponChanged -= OnWeaponChanged;

            if (myWeaponInstance != null)
            {
                myWeaponInstance.HasShot -= OnHasShot;
            }
        }
    }

    private void OnWeaponChanged(WeaponInstance equippedWeapon)
    {
        if (equippedWeapon == null)
        {
            hideWeapon();
            
            return;
        }
        
        // The previous prefab instance and HasShot subscription are dropped first, so only the
        // newest weapon drives the animation.
        cleanReprInstance();
        
        WeaponInformation weaponInformation       = equippedWeapon.WeaponType.WeaponInformation;
        var weaponWorldRepresentationPrefab = weaponInformation.WeaponWorldRepresentationPrefab;

        if (myWeaponInstance != null)
        {
            myWeaponInstance.HasShot -= OnHasShot;
        }
            
        myWeaponInstance = equippedWeapon;

        // animationSpeed is only updated on this icon branch; a prefab weapon keeps the value left
        // by the last icon weapon.
        if (weaponWorldRepresentationPrefab == null)
        {
            weaponRenderer.sprite = weaponInformation.WeaponIcon;
            animationSpeed  = weaponInformation.AnimationSpeed;
        }
        else
        {
            weaponRenderer.sprite = null;
            
            reprInstance = Instantiate(weaponWorldRepresentationPrefab, weaponTarget.transform);
            var reprTransform = reprInstance.transform;
            reprTransform.localPosition = reprTransform.localEulerAngles = Vector3.zero;
        }

        // -1 makes the next advance show AnimationSprites[0].
        spriteIndex             = -1;
        weaponTarget.SetActive(true);
            
        if (weaponInformation.AnimateOnlyWhenShooting)
        {
            equippedWeapon.HasShot += OnHasShot;
        }
    }

    private void OnHasShot()
    {
        // Zeroing lastFrame means the time since the previous frame no longer blocks
        // ChooseNextFrame, so a shot can step the animation at once.
        lastFrame = 0;
        
        ChooseNextFrame(myWeaponInstance.WeaponType.WeaponInformation);

    }
    
    private void cleanReprInstance()
    {
        if (reprInstance != null) Destroy(reprInstance);
    }

    public void hideWeapon()
    {
        weaponTarget.SetActive(false);
        cleanReprInstance();
        weaponRenderer.sprite = null;
    }

    private void Update()
    {
        if(myWeaponInstance == null) return;
        var wt = myWeaponInstance.WeaponType.WeaponInformation;
        
        // A null sprite means a prefab weapon or a hidden one, and neither is animated here.
        if(weaponRenderer.sprite == null  || wt.AnimationSprites.Length == 0 || wt.AnimateOnlyWhenShooting) return;
        
        ChooseNextFrame(wt);
    }

    private void ChooseNextFrame(WeaponInformation weaponInformation)
    {
        // Frames advance at most once every animationSpeed seconds. The index runs from 0 to
        // Length-1, then -1 shows the plain icon. With three sprites the sequence is 0, 1, 2,
        // icon, 0.
        if (Time.time < lastFrame + animationSpeed) return;

        var wt = weaponInformation;
        
        spriteIndex++;

        if (spriteIndex > wt.AnimationSprites.Length - 1)
        {
            spriteIndex = -1;
        }

        if (spriteIndex >= 0)
        {
            weaponRenderer.sprite = wt.AnimationSprites[spriteIndex];
        }
        else
        {
            weaponRenderer.sprite = wt.WeaponIcon;
            weaponRenderer.color  = Color.white;
        }

        lastFrame = Time.time;
    }
}
