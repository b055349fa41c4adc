/*
 * Loot object that drops one random item from its list within radius 2 and plays a loot animation
 * that destroys it; while idle it pulses its scale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TombstoneReward : AbstractCurrencyLoot, ISurvivorLootBlock
{
	[SerializeField]
	private DropableItemsList dropList;

	protected override void lootImpl()
	{
		SpawnPrefabsInRadius.SpawnPrefabs(Position, 1, new GameObject[1] { dropList.RandomItem() }, 2f, dropImmediate: false);
		lootAnimation(destroy: true);
	}

	protected override void startImpl()
	{
		StartCoroutine(wobble());
	}

	private IEnumerator wobble()
	{
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		// Pulses to 1.1 times the current x scale on all axes and back over two 0.25 s yoyo loops,
		// after a random 1 to 2 s wait, then starts again.
		myTransform.DOScale(myTransform.localScale.x * 1.1f, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
		StartCoroutine(wobble());
	}

	public bool IsBlockedForSurvivors => true;
}
