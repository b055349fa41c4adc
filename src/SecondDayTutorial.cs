/*
 * Drives the second map's tutorial. Wave start sets the night timer to 3600, removes a buff keyed
 * to the tutorial manager, and hooks each survivor's damage event. It also arms weaponless
 * survivors with a repaired fallback weapon, starts the reviver, moves an equipped power into slot
 * 0 and schedules forced damage after 60 s. Once characters unload, zombie spawners are redirected
 * to the tutorial spawn markers and a barricade hint follows. Each hint pauses the game and
 * resumes it when clicked. The first damage in a wave triggers the healing hint. The public hints
 * run from outside callers, and most show only once.
 */
using System.Linq;
using DG.Tweening;
using MapGeneration;
using UnityEngine;

public class SecondDayTutorial : AbstractDayTutorial
{
	[SerializeField]
	private Inventory weaponInventory;

	[SerializeField]
	private WeaponTypeSpecification fallbackWeaponType;

	private CharacterBehaviour[] survivors;

	/// <summary>
	/// Reset to false at each wave start, so the healing hint can show once per wave.
	/// </summary>
	private bool hasShownHealingHint;

	private SpecialPowerSlotsPanel specialPowerPanel;

	private Reviver reviver;

	/// <summary>
	/// One-shot guards for the public hints; nothing shown here resets them.
	/// </summary>
	private bool showedForcedMoveHint;

	private bool showedBurgerHint;

	private bool showedPowerHint;

	private Tween forceDamageTween;

	protected override bool IsCorrectMission => GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.SecondMap;

	private void Awake()
	{
		specialPowerPanel = FindObjectOfType<SpecialPowerSlotsPanel>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(survivors != null)
        {
			foreach (CharacterBehaviour survivor in survivors)
			{
				if (survivor != null)
				{
					survivor.ReceivedDamage -= SurvivorReceivedDamage;
				}
			}
			// Cancels the pending forced-damage call if it has not fired yet.
			forceDamageTween?.Kill();
		}
	}

	protected override void WaveStartImpl()
	{
		gameManager.ChangeNightTimer(3600);
		hasShownHealingHint = false;
		survivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;

		foreach (CharacterBehaviour characterBehaviour in survivors)
		{
			// Removes the InvincibilityActivationFlag buff that has the tutorial manager as its
			// source.
			characterBehaviour.BuffAccounting.RemoveBuff(GameObjectSingleton<TutorialManager>.Instance, BuffType.InvincibilityActivationFlag);
			characterBehaviour.ReceivedDamage += SurvivorReceivedDamage;

			if (characterBehaviour.Character.Stats.WeaponItemSlot == null)
			{
				// Survivors without a weapon slot get a fallback weapon, which is repaired, added
				// to the inventory and then assigned to them.
				InventoryWeapon inventoryWeapon = new InventoryWeapon(fallbackWeaponType, 2);
				inventoryWeapon.Repair(true);
				weaponInventory.AddToInventory(inventoryWeapon, true);
				inventoryWeapon.Assign(characterBehaviour);
			}
		}

		reviver = FindObjectOfType<Reviver>();
		reviver.Chance = 2f;
		reviver.IsActive = true;
		reviver.StartReviver();

		SpecialPowerSlotManager powerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
		// If slot 0 is empty, the first filled slot gives up its power to slot 0. Example: slot 0
		// empty and slot 2 filled means slot 2 is unequipped and its power goes into slot 0. The
		// panel is refreshed afterwards either way.
		PowerSlot slot = powerSlotManager.Slots[0];
		if (slot.EquippedContent == null)
		{
			PowerSlot powerSlot = powerSlotManager.Slots.FirstOrDefault((PowerSlot t) => t.EquippedContent != null);
			if (powerSlot != null)
			{
				SpecialPowerDefinition equippedContent = powerSlot.EquippedContent;
				powerSlot.Unequip();
				slot.Equip(equippedContent);
			}
		}
		specialPowerPanel.UpdatePowers();

		// The false argument makes the 60 s delay follow Time.timeScale rather than real time.
		forceDamageTween = DOVirtual.DelayedCall(60, ForceDamageToSurvivors, false);
	}

	protected override void AllObjectivesCompleteImpl()
	{
		gameManager.ChangeNightTimer(5f);
		// Lowers the night timer to 5 and advances the tutorial state to BusBreakdown.
		GameObjectSingleton<TutorialManager>.Instance.currentState = TutorialState.BusBreakdown;
	}

	protected override void CharactersUnloadedImpl()
	{
		OverrideZombieSpawns();

		DOVirtual.DelayedCall(1, BarricadeHint);
	}

	private void ForceDamageToSurvivors()
    {
		// Hits survivors[0] and survivors[1] for 50 unblockable damage each, so the team array
		// needs at least two entries.
		for(int i = 0; i < 2; ++i)
        {
			survivors[i].DealDamage(new Damage()
			{
				damage = 50,
				damageType = DamageType.Unblockable
			});
        }
    }

	private void OverrideZombieSpawns()
	{
		// Every ProgressBasedZombieSpawner gets the same array of marker transforms and restarts
		// spawning at the current wave number.
		Transform[] spawns = FindObjectsOfType<TutorialZombieSpawnMarker>()
			.Select((t) => t.transform)
			.ToArray();

		foreach (ProgressBasedZombieSpawner spawner in FindObjectsOfType<ProgressBasedZombieSpawner>())
		{
			spawner.SpawnPoints = spawns;
			spawner.StartSpawning(gameManager.WaveInfo.WaveNumber);
		}
	}

	private void BarricadeHint()
	{
		Pause();

		CarBarricade barricade = FindObjectOfType<CarBarricade>();
		zoom.ZoomTo(barricade.transform);

		teacherBubble.Show();
		teacherBubble.TeacherRight();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_barricade"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	public void ForcedMoveHint()
    {
		if (showedForcedMoveHint)
			return;

		// Pauses the game; CloseHintAndResumeGame in the click callback resumes it.
		Pause();

		teacherBubble.Show();
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_controlled_walk"), delegate
		{
			CloseHintAndResumeGame();
		});

		showedForcedMoveHint = true;
	}

	public void BurgerHint()
    {
		if (showedBurgerHint)
			return;

		BurgerBuilding burger = FindObjectOfType<BurgerBuilding>();
		zoom.ZoomTo(burger.transform);
		// Passing true lets GetComponentInChildren find the RemoveFog child even while it is
		// inactive, so it can be enabled here.
		burger.GetComponentInParent<CompositePrefab>().GetComponentInChildren<RemoveFog>(true).gameObject.SetActive(true);

		Pause();

		teacherBubble.Show();
		teacherBubble.TeacherGoLeft();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_burger"), delegate
		{
			MapPiecesHint();
		});

		showedBurgerHint = true;
	}

	/// <summary>
	/// Does not pause by itself; it relies on the pause started in BurgerHint when reached from
	/// there.
	/// </summary>
	public void MapPiecesHint()
    {
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_burger_location"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	public void PowerHint()
    {
		if (showedPowerHint)
			return;

		var survivor = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam[0];
		zoom.ZoomTo(survivor.transform);

		Pause();

		teacherBubble.Show();
		teacherBubble.TeacherRight();
		// Targets the first portrait whose slot holds a power; WaveStartImpl moves an equipped
		// power into slot 0 when there is one.
		RectTransform equippedPowerRect = FindObjectOfType<SpecialPowerSlotsPanel>().SpawnedItems.Select((t) => t as SpecialPowerPortrait).FirstOrDefault((t) => t.Slot.EquippedContent != null).GetComponent<RectTransform>();
		teacherBubble.MoveTo(equippedPowerRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_powers"), CloseHintAndResumeGame);

		showedPowerHint = true;
	}	

	private void SurvivorReceivedDamage(IDamagable damagable, Damage damage)
	{
		// Every damage event clears the reviver's ResurectedInWave flag, even after the healing
		// hint has already been shown.
		reviver.ResurectedInWave = false;

		if (hasShownHealingHint)
			return;

		// The damaged object is cast to MonoBehaviour only to get its transform for zooming.
		HealingHint((damagable as MonoBehaviour).transform);
		hasShownHealingHint = true;
	}

	private void HealingHint(Transform target)
	{
		Pause();

		zoom.ZoomTo(target);

		teacherBubble.Show();
		teacherBubble.TeacherRight();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_healing"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	/// <summary>
	/// Unlike the other public hints, this one has no shown-once guard.
	/// </summary>
	public void NightHint()
	{
		Pause();

		TutorialDayTimeMarker tutorialDayTimeMarker = FindObjectOfType<TutorialDayTimeMarker>();
		RectTransform dayTimeMarkerRect = tutorialDayTimeMarker.GetComponent<RectTransform>();
		teacherBubble.Show();
		teacherBubble.TeacherRight();
		teacherBubble.MoveTo(dayTimeMarkerRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_night"), delegate
		{
			BackToBusHint();
		});
	}

	public void BackToBusHint()
    {
		// Uses the truck field inherited from the base tutorial.
		SurvivorTruck bus = truck;
		zoom.ZoomTo(bus.transform);

		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game2_bus"), delegate
		{
			CloseHintAndResumeGame();
			// The tutorial is flagged finished only after the last bus hint is clicked.
			FlagTutorialAsFinished();
		});
	}
}
