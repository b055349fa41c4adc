/*
 * Holds the background, detail and lock colors and the lock level that style a crate, as an asset
 * created from the asset menu. The setters change the asset itself, so every crate type that
 * references it sees the change.
 */
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    [CreateAssetMenu(menuName = "RA/Crate Style Definition")]
    public class LootCrateStyleDefinition : ScriptableObject
    {
        [SerializeField]
        private BadgeColor backgroundColor;
        
        [SerializeField]
        private BadgeColor detailColor;

        [SerializeField]
        private BadgeColor lockColor;

        [SerializeField]
        private int lockLevel;
        
        public BadgeColor BackgroundColor { get => backgroundColor;  set => backgroundColor = value; }

        public BadgeColor DetailColor { get => detailColor; set => detailColor = value; }

        public BadgeColor LockColor { get => lockColor; set => lockColor = value; }

        public int LockLevel { get => lockLevel; set => lockLevel = value; }
    }
}
