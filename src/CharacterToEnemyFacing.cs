/*
 * Turns a character and its weapon toward the position it last fought. Each LateUpdate it flips
 * the sprites toward a smoothed copy of that position, mirrors the weapon holder differently for
 * melee and ranged weapons, and for ranged weapons eases the weapon's z rotation toward the
 * target. The aim holds for one second after the last fight and then eases back toward 0. It also
 * moves its HasShot subscription to each newly equipped ranged weapon and plays a recoil punch on
 * every shot.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterToEnemyFacing : MonoBehaviour
{
    [SerializeField]
    float lerpFactor = 8f;

    [SerializeField]
    SpriteRenderer baseCharacterRenderer;

    [SerializeField]
    SpriteRenderer overlayRenderer;
    CharacterBehaviour character;
    WeaponInstance currentWeaponInstance;
    Transform myTransform;
    Tween rotationTween;

    [SerializeField]
    Transform weaponHolderTransform;

    [SerializeField]
    Transform weaponTransform;

    [SerializeField]
    Transform muzzleTransform;
    AutoFightController autoFightController;
    FightHandler fightHandler;
    Vector3 targetPosition;
    Vector3 lerpedTargetPosition;
    Tween recoilTween;

    void Awake()
    {
        character = GetComponent<CharacterBehaviour>();
        myTransform = transform;
        fightHandler = GetComponent<FightHandler>();
        autoFightController = GetComponent<AutoFightController>();
    }

    void OnDestroy()
    {
        if (currentWeaponInstance != null)
        {
            currentWeaponInstance.HasShot -= CurrentWeaponInstance_hasShot;
        }
    }

    void LateUpdate()
    {
        WeaponInstance weapon = character.Character.Stats.WeaponItemSlot;
        if (weapon == null) return;

        // On a weapon change the handler moves from the old weapon to the new one, and only
        // weapons with Range above 0 get recoil.
        if (weapon != currentWeaponInstance)
        {
            if (currentWeaponInstance != null)
            {
                currentWeaponInstance.HasShot -= CurrentWeaponInstance_hasShot;
            }

            currentWeaponInstance = weapon;
            if (currentWeaponInstance != null && currentWeaponInstance.Range > 0)
            {
                currentWeaponInstance.HasShot += CurrentWeaponInstance_hasShot;
            }
        }

        var charPosition = myTransform.position;

        targetPosition = fightHandler.LastFoughtPosition;
        // This smoothed target moves a deltaTime*2 fraction of the way each frame and drives only
        // the flip decision, so the sprite turns with a lag.
        lerpedTargetPosition = Vector3.Lerp(
                       lerpedTargetPosition,
                       targetPosition,
                       Time.deltaTime * 2f);

        WeaponInformation weaponSpec = weapon.WeaponType.WeaponInformation;
        muzzleTransform.localPosition = weaponSpec.MuzzlePosition;

        // Both values hold the flip from before this frame. originalFlipX sets scale and fire
        // direction, and currentFlipX is compared with the new flip.
        var originalFlipX = baseCharacterRenderer.flipX;
        var currentFlipX = baseCharacterRenderer.flipX;
        bool flipX = lerpedTargetPosition.x < charPosition.x;
        baseCharacterRenderer.flipX = flipX;
        overlayRenderer.flipX = flipX;

        var weaponIsMelee = currentWeaponInstance.BulletSpeed == 0;
        // Melee keeps the flip sign and ranged inverts it: unflipped ranged gives -1 and flipped
        // melee gives -1.
        var facingXScale = (originalFlipX ? -1 : 1) * (weaponIsMelee ? 1 : -1);

        weaponHolderTransform.localScale = new Vector3(facingXScale, 1, 1);
        Vector3 weaponTransformLocalScale = weaponHolderTransform.localEulerAngles;
        weaponTransformLocalScale.y = weaponIsMelee ? 0 : 180;
        weaponHolderTransform.localEulerAngles = weaponTransformLocalScale;

        if (weaponIsMelee)
        {
            weaponTransform.localEulerAngles = Vector3.zero;
            return;
        }

        float targetWeaponZ = 0;
        float clampedW = 0;
        Vector3 dt = targetPosition - charPosition;

        // Outside the one-second window, targetWeaponZ stays 0, so the weapon eases back to level.
        if (Time.time - fightHandler.LastFightTime < 1f)
        {
            Vector3 fireVector;
            bool flipFacingAxis = weaponSpec.FlipFacingAxis;
            if (flipFacingAxis)
            {
                fireVector = myTransform.up;
            }
            else
            {
                fireVector = myTransform.right * (originalFlipX ? -1 : 1);
            }

            // Vector2.Angle is unsigned (0 to 180), so the sign is set next: always negative for
            // flipped-axis weapons, otherwise negative when the target is below the character.
            targetWeaponZ = Vector2.Angle(dt, fireVector);
            targetWeaponZ = flipFacingAxis ? (-targetWeaponZ) : ((targetPosition.y < charPosition.y) ? -targetWeaponZ : targetWeaponZ);
        }

        // LerpAngle takes the short way round: from 350 toward 10 it passes through 0 instead of
        // sweeping back through 180.
        clampedW = Mathf.LerpAngle(weaponTransform.localEulerAngles.z, targetWeaponZ, Time.deltaTime * lerpFactor);

        bool doingFlipTween = rotationTween != null;

        if (currentFlipX != flipX)
        {
            rotationTween?.Kill(complete: true);
        }

        if (doingFlipTween) return;


        Vector3 newRotation = new Vector3(0, 0, clampedW);
        weaponTransform.localEulerAngles = newRotation;
    }



    void CurrentWeaponInstance_hasShot()
    {
        // Only one recoil runs at a time, and shots during an active punch add none.
        if (recoilTween != null) return;

        Vector3 charPosition = myTransform.position;
        Vector3 dt = targetPosition - charPosition;
        float attacksPerSeconds = currentWeaponInstance.AttacksPerSeconds;
        // Faster weapons kick less: 0 attacks/s gives 0.15, 1.75 gives 0.085, and 3.5 or more
        // clamps to 0.02.
        float recoilDistance = Mathf.Lerp(.02f, .15f, 1 - (attacksPerSeconds / 3.5f));

        // The punch pushes opposite to the target direction for 0.1 s, and the completion callback
        // clears the tween to allow the next recoil.
        recoilTween = weaponHolderTransform.DOPunchPosition(-dt.normalized * recoilDistance, .1f).OnComplete(() =>
        {
            recoilTween = null;
        });
    }

    /// <summary>
    /// For angles in the right half (below 90 or above 270), values above 180 become negative so a
    /// range that crosses 0 clamps correctly, and a negative result maps back into 0-360. Example:
    /// angle 350 with min 300 and max 30 becomes -10, clamps within -60..30 to -10, and returns
    /// 350.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < 90 || angle > 270)
        {
            // we need to be able to deal with wrap around
            if (angle > 180) angle -= 360;

            if (max > 180) max -= 360;
            if (min > 180) min -= 360;
        }
        angle = Mathf.Clamp(angle, min, max);
        if (angle < 0) angle += 360;
        return angle;
    }
}
