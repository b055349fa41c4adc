/*
 * Asset pairing badge objects with the level each belongs to, exposed as the serialized array.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BadgesForLevel", menuName = "BadgesForLevelList", order = 1)]
public class BadgesForLevels : ScriptableObject
{
    [SerializeField]
    BadgeForLevel[] levelBadges;

    public BadgeForLevel[] LevelBadges => levelBadges;

    [Serializable]
    public struct BadgeForLevel
    {
        public GameObject badgeObject;

        /// <summary>
        /// The level at which this badge object applies.
        /// </summary>
        public int forLevel;
    }
}
