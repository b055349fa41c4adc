/*
 * Moves resources earned during play into the permanent balance and animates the transfer with
 * pooled proxy sprites. The proxies jump from balanceOrigin to UI panels while sounds play. Items
 * added to the listed inventories while the GUI is in the Game state are queued by type. Parts and
 * food are queued by ClaimTemporaryBalance and ForceFoodBalance. StartTransfer plays the groups in
 * a fixed order: parts, food, powers, base items, weapons, then a delayed TransitionFinished.
 * QueueTransfer postpones StartTransfer until the food effect reports that food was distributed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class GameBalanceTempToPermTransition : GameObjectSingleton<GameBalanceTempToPermTransition>
{
	private GameBalance gameBalance;

	[SerializeField] private VariableSound partsSoundLoop;
	[SerializeField] private VariableSound partsSoundEnd;
	[SerializeField] private VariableSound foodTransferSound;
	[SerializeField] private VariableSound itemSound;
	
	[SerializeField] private Transform balanceOrigin;
	[SerializeField] private Transform proxyPartPrefab;
	[SerializeField] private Transform proxyFoodPrefab;
	[SerializeField] private Transform proxyWeaponPrefab;
	[SerializeField] private Transform proxyItemPrefab;
	[SerializeField] private Transform proxyPowerPrefab;
	[SerializeField] private float transitionDuration;
	[SerializeField] private float partsInterval = 0.1f;
	[SerializeField] private float itemInterval = 0.8f;
	[SerializeField] private Inventory[] inventories;
	
	/// <summary>
	/// Queued counts and lists hold what the next StartTransfer will animate; each is emptied as
	/// its group is spawned.
	/// </summary>
	private int queuedParts;
	private int queuedFood;
	private readonly List<IEquipable> queuedWeapons = new List<IEquipable>();
	private readonly List<IEquipable> queuedPowers = new List<IEquipable>();
	private readonly List<IEquipable> queuedItems = new List<IEquipable>();

	private ZENRIVAN.OptimizationTools.GameObjectPool objectPool;
	private GUIStateManager guiStateManager;
	private Camera cam;
	private GameBalanceOverview balanceOverview;
	private FoodBalanceOverview foodBalanceOverview;
	private FoodResourceEffect foodResourceEffect;

	public event Action TransitionFinished;
	
	private void Awake()
	{
		StartCoroutine(resolveBalanceOverview());
	}

	/// <summary>
	/// Polls once per frame until the parts overlay is found. The food overlay and food effect keep
	/// whatever the final pass returned.
	/// </summary>
	private IEnumerator resolveBalanceOverview()
	{
		while(balanceOverview == null)
		{
			balanceOverview = SingletonLookup.Instance.InstanceOfType<GameBalanceOverview>();
			foodBalanceOverview = SingletonLookup.Instance.InstanceOfType<FoodBalanceOverview>();
			foodResourceEffect = SingletonLookup.Instance.InstanceOfType<FoodResourceEffect>();
		
			yield return null;
		}	
	}
	
	protected override bool dontDestroyOnLoad => false;

	private void Start()
	{
		cam = Camera.main;
		guiStateManager = GUIStateManager.Instance;
		gameBalance = GameBalance.Instance;
		objectPool = DDPoolFactory.Instance.Pool;
		
		foreach (Inventory inventory in inventories)
		{
			inventory.ItemAdded += ItemAddedToInventory;
		}
	}

	/// <summary>
	/// Replacing the temporary balance with an empty amount discards anything not yet claimed when
	/// this object is destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (foodResourceEffect != null)
		{
			foodResourceEffect.OnFoodDistributed -= OnFoodDistributed;
		}
		
		gameBalance.TemporaryBalance = new GameBalance.GameEconomyAmount();
		foreach (Inventory inventory in inventories)
		{
			if (inventory != null)
			{
				inventory.ItemAdded -= ItemAddedToInventory;
			}
		}
	}

	private void ItemAddedToInventory(IEquipable item, bool systemAdd)
	{
		// Items gained outside the Game GUI state are neither queued nor animated.
		if (guiStateManager.CurrentState != GUIState.Game) return;

		CacheItem(item, systemAdd);
	}

	public void ForceCacheItem(IEquipable item)
	{
		CacheItem(item, false);
	}

	public void ForceFoodBalance(int forcedFoodAmount)
	{
		queuedFood += forcedFoodAmount;
	}
	
	private void CacheItem(IEquipable item, bool systemAdd)
	{
		// The flag is cleared for every cached item, including system adds that are not queued.
		AbstractBalanceOverview.ShowTempParts = false;
		//buffer queued items
		if (systemAdd) return;
		
		// Items of any other type are ignored.
		if (item is InventoryWeapon iW)
		{
			queuedWeapons.Add(item);
		}
		else if (item is SpecialPowerDefinition p)
		{
			queuedPowers.Add(item);
		}
		else if (item is BaseItemDefinition d)
		{
			queuedItems.Add(item);
		}
	}
	
	public void QueueTransfer()
	{
		// StartTransfer unsubscribes at its end, so one QueueTransfer leads to one transfer.
		foodResourceEffect.OnFoodDistributed += OnFoodDistributed;
	}

	private void OnFoodDistributed(bool survivorDied)
	{
		StartTransfer();
	}
	
	public void StartTransfer()
	{
		// Claiming first moves the temporary amounts into queuedParts and queuedFood, which the
		// animations below use.
		if (gameBalance.TemporaryBalance.Parts != 0 || gameBalance.TemporaryBalance.Food != 0)
		{
			ClaimTemporaryBalance();
		}
		
		
		// The 1 s delay applies only if someone is subscribed when the weapons finish.
		Action finish = () =>
		{
			if (TransitionFinished != null)
			{
				DOVirtual.DelayedCall(1f, () =>
				{
					TransitionFinished?.Invoke();
				});
			}
		};

		// The actions are declared in reverse, because each must exist before it is passed as the
		// previous group's callback.
		Action spawnWeapons = (() =>
		{
			Transform[] reprs = spawnItemReprs(queuedWeapons);
		
			Transform destination = SingletonLookup.Instance.InstanceOfType<CharacterPanel>().transform;

			// Items are staggered by itemInterval each; with the default 0.8, three weapons spread
			// over 2.4 s.
			float duration = reprs.Length * itemInterval;
			animateBalanceReprs(reprs, reprs.Length * itemInterval, balanceOrigin.position, destination, true, finish);
			StartCoroutine(PlayTickingSound(balanceOrigin.position, itemInterval, duration, itemSound));
		});

		Action spawnBaseItems = () =>
		{
			Transform[] reprs = spawnItemReprs(queuedItems);
			Transform destination = SingletonLookup.Instance.InstanceOfType<BaseSlotsPanel>().transform;
			float duration = reprs.Length * itemInterval;
			animateBalanceReprs(reprs, reprs.Length * itemInterval, balanceOrigin.position, destination, true, spawnWeapons);
			StartCoroutine(PlayTickingSound(balanceOrigin.position, itemInterval, duration, itemSound));

		};
		
		Action spawnPowers = () =>
		{
			Transform[] reprs = spawnItemReprs(queuedPowers);
			Transform destination = SingletonLookup.Instance.InstanceOfType<SpecialPowerSlotsPanel>().transform;
			float duration = reprs.Length * itemInterval;
			animateBalanceReprs(reprs, duration, balanceOrigin.position, destination, true, spawnBaseItems);
			StartCoroutine(PlayTickingSound(balanceOrigin.position, itemInterval, duration, itemSound));

		};

		Action partsAction = () =>
		{
			Transform foodDestination = foodBalanceOverview.transform;
			Transform[] foodReprs = spawnBalanceReprs(queuedFood, proxyFoodPrefab);
			// Food gets 0.1 s per proxy, capped at transitionDuration; 15 food gives 1.5 s unless
			// the cap is lower.
			float foodDuration = Mathf.Min(foodReprs.Length * 0.1f, transitionDuration);
			animateBalanceReprs(foodReprs, foodDuration, balanceOrigin.position, foodDestination, true, spawnPowers);
			StartCoroutine(PlayTickingSound(balanceOrigin.position, partsInterval, foodDuration, foodTransferSound));
			// Reset only once the parts animation has finished, so food forced before then is
			// still included.
			queuedFood = 0;
		};
		
		
		Transform destinationTr = balanceOverview.transform;
		Transform[] reprsTr = spawnBalanceReprs(queuedParts, proxyPartPrefab);
		// Parts use the same 0.1 s per proxy and cap as food; the same duration drives the looping
		// sound.
		animateBalanceReprs(reprsTr, Mathf.Min(reprsTr.Length * 0.1f, transitionDuration), balanceOrigin.position, destinationTr, true, partsAction);
		StartCoroutine(PlayLoopingSound(Mathf.Min(reprsTr.Length * 0.1f, transitionDuration), partsSoundLoop, partsSoundEnd));
		
		queuedParts = 0;
		foodResourceEffect.OnFoodDistributed -= OnFoodDistributed;
	}

	private IEnumerator PlayLoopingSound(float duration, VariableSound loop, VariableSound end)
	{
		// Leaves room for the end clip: a 2 s transfer with a 0.5 s end clip loops for 1.5 s. If
		// the end clip is longer than the transfer, the clamp returns a negative value and no loop
		// plays.
		duration = Mathf.Clamp(duration, 0, duration - end.SourceClips[0].length);

		SoundSpawner soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;

		float timeElapsed = 0;
		// Whole loop clips are played, so the loop can overrun the target by up to one clip
		// length.
		while (timeElapsed < duration)
		{
			AudioSource loopSource = soundSpawner.PlaySound(loop);
			timeElapsed += loopSource.clip.length;
			yield return new WaitForSeconds(loopSource.clip.length);
		}

		soundSpawner.PlaySound(end);
	}
	
	private IEnumerator PlayTickingSound(Vector3 origin, float soundInterval, float duration, VariableSound sound)
	{
		SoundSpawner soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;

		WaitForSeconds delay = new WaitForSeconds(soundInterval);
		// Rounds to whole ticks: 2.4 s at 0.8 s gives 3 ticks, and a zero duration gives none.
		int ticks = Mathf.RoundToInt(duration / soundInterval);
		
		while (ticks > 0)
		{
			soundSpawner.PlaySound(sound, origin);
			ticks--;
			yield return delay;
		}
	}
	
	/// <summary>
	/// Temporary amounts are cast to int when queued, then added permanently and reset. Loot sacks
	/// are reset only on alive team survivors that have a LootSack.
	/// </summary>
	public void ClaimTemporaryBalance()
	{
		queuedParts += (int)gameBalance.TemporaryBalance.Parts;
		queuedFood += (int)gameBalance.TemporaryBalance.Food;
		gameBalance.AddAmount(gameBalance.TemporaryBalance);
		gameBalance.TemporaryBalance = new GameBalance.GameEconomyAmount();

		LootSack[] lootSacks = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Select(s => s.GetComponent<LootSack>())
			.Where(l => l != null).ToArray();
		
		foreach (LootSack lootSack in lootSacks)
		{
			lootSack.ResetLootSack();
		}
	}

	/// <summary>
	/// One pooled instance per unit, so 100 parts spawn 100 proxies.
	/// </summary>
	private Transform[] spawnBalanceReprs(int parts, Transform prefab)
	{
		var reprs = new List<Transform>();
		for (int i = 0; i < parts; i++)
		{
			Transform instance = objectPool.RequestInstance(prefab, null, true);
			reprs.Add(instance);
		}

		return reprs.ToArray();
	}
	
	private Transform[] spawnItemReprs(List<IEquipable> items)
	{
		var reprs = new List<Transform>();
		for (int i = 0; i < items.Count; i++)
		{
			Transform instance = objectPool.RequestInstance(GetPrefabFor(items[i]), null, true);
			SetImageForInstance(instance, items[i]);
			reprs.Add(instance);
		}
		
		// The list is cleared here, so each queued item is animated only once.
		items.Clear();
		return reprs.ToArray();
	}

	/// <summary>
	/// Every queued item matches one branch, because CacheItem sorts by the same three types.
	/// </summary>
	private Transform GetPrefabFor(IEquipable item)
	{
		if (item is InventoryWeapon)
		{
			return proxyWeaponPrefab;
		}
		else if (item is SpecialPowerDefinition)
		{
			return proxyPowerPrefab;
		}
		else if (item is BaseItemDefinition)
		{
			return proxyItemPrefab;
		}

		return null;
	}

	/// <summary>
	/// Only weapons get their icon, and the first other SpriteRenderer in the prefab takes the
	/// rarity color.
	/// </summary>
	private void SetImageForInstance(Transform instance, IEquipable item)
	{
		if (item is InventoryWeapon iW)
		{
			SpriteRenderer mainSprite = instance.GetComponent<SpriteRenderer>();
			mainSprite.sprite = item.Icon;

			SpriteRenderer colorReceiver = instance.GetComponentsInChildren<SpriteRenderer>()
				.FirstOrDefault(t => t != mainSprite);

			if (colorReceiver != null)
			{
				colorReceiver.color = iW.BuildInformation.WeaponType.Rarity.Color;
			}
		}
	}

	public void TransferOneFoodToSurvivor(Transform character, Action callback = null)
	{
		Action onFoodArrived = () =>
		{
			character.GetComponentInChildren<EmoteController>().TryToDisplayEmote(Emote.Apple, false, 0.4f);
			callback?.Invoke();
		};

		Transform destination = foodBalanceOverview.transform;
		Transform[] foodReprs = spawnBalanceReprs(1, proxyFoodPrefab);
		// The overlay's position is treated as a screen point; the character is a world object, so
		// canvasDestination is false below.
		Vector3 origin = cam.ScreenToWorldPoint(foodBalanceOverview.transform.position);
		animateBalanceReprs(foodReprs, 0.25f, origin, character, false, onFoodArrived);
		// With interval and duration both 0.25, exactly one tick sounds.
		StartCoroutine(PlayTickingSound(origin, 0.25f, 0.25f, foodTransferSound));
	}
	
	private void animateBalanceReprs(Transform[] instances, float duration, Vector3 origin, Transform destination, bool canvasDestination, Action callback)
	{
		// With nothing to animate, the callback runs at once, so the chain moves on to the next
		// group.
		if (instances.Length == 0)
		{
			callback?.Invoke();
			return;
		}
		
		int index = 0;
		// Proxy i starts i·durationPerPart late and flies a random 0.3–0.75 s. With 4 proxies over
		// 0.4 s, the last starts at 0.3 and with a 0.6 s flight lands at 0.9. maxDuration keeps
		// the latest such landing.
		float durationPerPart = duration / instances.Length;
		float maxDuration = 0;
		foreach (Transform inst in instances)
		{
			Transform instTmp = inst;
			inst.position = origin;

			Vector3 target = destination.position;
			// The destination is read once at start; canvas positions are converted from screen to
			// world space.
			Vector3 finalDest = canvasDestination ? cam.ScreenToWorldPoint(target) : target;

			float myDuration = UnityEngine.Random.Range(0.3f, 0.75f);
			maxDuration = Mathf.Max(maxDuration, (index * durationPerPart) + myDuration);
			// Each proxy lands within 0.25 units of the target, with a random arc height of 1–3.
			inst.DOJump(finalDest + (Vector3)UnityEngine.Random.insideUnitCircle * 0.25f, UnityEngine.Random.Range(1f, 3f), 1, myDuration).SetDelay(index * durationPerPart)
				.OnComplete(() =>
			{
				if (instTmp == null) return;
				objectPool.ReturnInstance(instTmp);

			});

			index++;
		}

		// The callback waits for the latest landing and is skipped if this component has been
		// destroyed.
		DOVirtual.DelayedCall(maxDuration, () =>
		{
			if (this == null) return;

			callback?.Invoke();
		});
	}
	
	/// <summary>
	/// An Odin inspector button that fakes 100 temporary parts and 15 food, then transfers them
	/// after 1 s.
	/// </summary>
	[Button]
	private void DebugTransfer()
	{
		gameBalance.TemporaryBalance = new GameBalance.GameEconomyAmount()
		{
			Parts = 100
		};

		ForceFoodBalance(15);
		DOVirtual.DelayedCall(1f, StartTransfer);
	}
}
