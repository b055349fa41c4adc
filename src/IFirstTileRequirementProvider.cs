/*
 * Supplies a list of required first-pass tiles.
 */
using System.Collections.Generic;

public interface IFirstTileRequirementProvider {
    List<FirstPassTile> RequiredTiles { get; }
}
