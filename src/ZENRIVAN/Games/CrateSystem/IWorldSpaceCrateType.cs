using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    /// <summary>
    ///     A crate type that can lie in the game world.
    /// </summary>
    public interface IWorldSpaceCrateType
    {
        Sprite WorldSpaceSprite { get; }

        bool CrowbarOpenable { get; }
    }
}
