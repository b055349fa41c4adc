/*
 * Leader buff that, once activated, adds a fixed number of pooled scrap objects to the leader's
 * loot sack at the start of every wave. Activation stores the game manager and the loot sack in
 * fields of this instance, so the most recently activated character receives the scrap. Disabling
 * unsubscribes through the stored manager, so it relies on an earlier activation.
 */
using UnityEngine;

public class LeaderStartScrap : AbstractCharacterBoostEffect
{
	public override string Description
	{
		get
		{
			return string.Format(Loca.Get(this.description), new object[]
			{
				this.amount
			});
		}
	}

	public override void ActivateBoostForCharacter(CharacterBehaviour character)
	{
		this.manager = RAGameManager.FindInstance();
		this.myLoot = character.GetComponent<LootSack>();
		this.manager.WaveStarted += this.GiveStartScrap;
	}

	private void GiveStartScrap(int obj)
	{
		// An amount of zero or less gives nothing.
		for (int i = 0; i < this.amount; i++)
		{
			// Each scrap is a pool instance requested with the prefab's transform and no parent.
			Transform scrapInstance = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(this.prefab.transform, null, true);
			this.myLoot.AddLootToInventory(scrapInstance.gameObject);
		}
	}

	public override void DisableBoostForCharacter(CharacterBehaviour character)
	{
		this.manager.WaveStarted -= this.GiveStartScrap;
	}

	[SerializeField]
	private int amount;

	[SerializeField]
	private string description;

	private RAGameManager manager;

	private LootSack myLoot;

	[SerializeField]
	private GameObject prefab;
}
