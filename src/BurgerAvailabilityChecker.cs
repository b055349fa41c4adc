/*
 * Availability check that is true while the assigned map piece manager does not yet have enough
 * pieces.
 */
using UnityEngine;

public class BurgerAvailabilityChecker : AbstractAvailabilityChecker
{
	[SerializeField]
	private MapPieceManager mapPiecerManager;

	public override bool IsAvailable => !mapPiecerManager.HasEnoughPieces;
}
