/*
 * Explodes the attached Explodable with this object's radius and damage a quarter second after
 * each enable, with no damage dealer passed.
 */
using DG.Tweening;
using UnityEngine;

public class AutoExploder : MonoBehaviour
{
    [SerializeField] private float radius;
    [SerializeField] private int damage;
    [SerializeField] Explodable explodable;

    public int Damage
    {
        get => damage; set => damage = value;
    }
    public float Radius
    {
        get => radius; set => radius = value;
    }

    private void OnEnable()
    {
        // Runs on every enable, so an object that is disabled and enabled again explodes again.
        DOVirtual.DelayedCall(0.25f, () => { explodable.Explode(Radius, Damage, null); });
    }
}
