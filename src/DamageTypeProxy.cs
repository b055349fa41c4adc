/*
 * Exposes a damage type set in the Inspector through IDamageTypable; the type can also be changed
 * at runtime.
 */
using UnityEngine;

public class DamageTypeProxy : MonoBehaviour, IDamageTypable
{
    [SerializeField] private DamageType type;
    public DamageType DamageType { get => type; set => type = value;}
}
