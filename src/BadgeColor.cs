/*
 * Asset holding one colour that badge parts are tinted with.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BadgeColor", menuName = "Badges/Color", order = 1)]
public class BadgeColor : ScriptableObject
{
    [SerializeField]
    Color color;

    public Color Color => color;
}
