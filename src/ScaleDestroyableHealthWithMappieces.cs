/*
 * On Awake, sets the sibling DestroyableHouse's health to 1000 plus 1000 per current map piece, so
 * 3 pieces give 4000.
 */
using UnityEngine;

public class ScaleDestroyableHealthWithMappieces : MonoBehaviour
{
	private DestroyableHouse destroyable;
	[SerializeField]
	private MapPieceManager mapPieceManager;

	private void Awake()
	{
		destroyable = GetComponent<DestroyableHouse>();
		setupHealth();
	}

	private void setupHealth()
	{
		destroyable.SetHealth(1000 + 1000 * mapPieceManager.CurrentPieces);
	}
}
