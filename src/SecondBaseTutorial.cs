/*
 * Walks the player through the base screen in a fixed chain of clickable hints, starting 0.4 s
 * after the survivor truck begins unloading. Hints cover feeding, leveling, parts (granting 200),
 * powers, items, upgrades and weapons. Each click moves on to the next hint. Three branches end in
 * CheckForTutorialEnding, which closes the bubble until the player acts. The player's actions
 * arrive as events: equipping power slot 0 resumes with the extra-slots and items hints, equipping
 * base item slot 0 resumes with the upgrades and weapons hints, and any survivor getting a weapon
 * sets a flag. The three latched flags are shared state, and once all are true the start-mission
 * hint appears.
 */
using DG.Tweening;
using UnityEngine;

public class SecondBaseTutorial : AbstractBaseTutorial
{
	[SerializeField]
	private RectTransform foodBar;

	[SerializeField]
	private RectTransform partsBar;

	/// <summary>
	/// Only slot 0 of this manager is watched for equip changes.
	/// </summary>
	private SpecialPowerSlotManager specialPowerManager;

	[SerializeField]
    private BaseItemSlotManager baseSlotManager;

	/// <summary>
	/// This array, read once in StartImpl, is the same one walked in OnDestroy to unsubscribe
	/// WeaponChanged.
	/// </summary>
	private CharacterBehaviour[] survivors;

	private SurvivorTruck truck;

	private ControllerBaseNavigation controllerBaseNavigation;

	/// <summary>
	/// These three flags only ever go from false to true; together they decide whether
	/// CheckForTutorialEnding shows the start-mission hint or just closes.
	/// </summary>
	private bool hasEquippedAPower;

	private bool hasEquippedAnItem;

	private bool hasEquippedAWeapon;

	protected override bool IsCorrectMission => GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.SecondBase;

	protected override void StartImpl()
	{
		truck = FindObjectOfType<SurvivorTruck>();
		// The walkthrough begins from this event, so nothing shows until the truck starts
		// unloading.
		truck.OnStartedUnloadingCharacters += OnStartedUnloadingCharacters;

		controllerBaseNavigation = FindObjectOfType<ControllerBaseNavigation>();

		specialPowerManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
		specialPowerManager.Slots[0].SlotEquipChanged += OnPowerSlotEquipChanged;

		baseSlotManager.Slots[0].SlotEquipChanged += OnItemSlotEquipChanged;

		survivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;

		foreach(var survivor in survivors)
        {
			survivor.Character.Stats.WeaponChanged += OnSurvivorWeaponChanged;
        }
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Each link of the chain is null-checked so teardown works even if StartImpl never set
		// these fields or the objects are already destroyed.
		if (specialPowerManager != null && specialPowerManager.Slots != null && specialPowerManager.Slots[0] != null)
        {
			specialPowerManager.Slots[0].SlotEquipChanged -= OnPowerSlotEquipChanged;
		}

		if (baseSlotManager != null && baseSlotManager.Slots != null && baseSlotManager.Slots[0] != null)
		{
			baseSlotManager.Slots[0].SlotEquipChanged -= OnItemSlotEquipChanged;
		}

		if (survivors != null)
		{
			foreach (var survivor in survivors)
			{
				if(survivor != null)
					survivor.Character.Stats.WeaponChanged -= OnSurvivorWeaponChanged;
			}
		}
	}

	private void OnStartedUnloadingCharacters()
	{
		// Unsubscribing at once makes the walkthrough start only on the first unload.
		truck.OnStartedUnloadingCharacters -= OnStartedUnloadingCharacters;

		DOVirtual.DelayedCall(0.4f, () => 
		{
			ShowFeeding();
		});
	}

	private void ShowFeeding()
	{
		teacherBubble.Show();
		teacherBubble.TeacherGoLeft();
		teacherBubble.MoveTo(foodBar.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_feeding"), delegate
		{
			ShowSurvivorLeveling();
		});
	}

	private void ShowSurvivorLeveling()
	{
		// Requires the character panel to have spawned at least one item; the hint points at the
		// first one.
		RectTransform firstCharacterRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>().SpawnedItems[0].GetComponent<RectTransform>();
		teacherBubble.MoveTo(firstCharacterRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_food_levelup"), delegate
		{
			ShowParts();
		});
	}

	private void ShowParts()
	{
		teacherBubble.MoveTo(partsBar.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_scrap"), delegate
		{
			this.GiveParts();
		});
	}

	private void GiveParts()
	{
		// Adds 200 to the parts balance before the hint that follows.
		GameBalance.Instance.PartsBalance.AddAmount(200f);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_scrap_give"), delegate
		{
			ShowPowers();
		});
	}

	private void ShowPowers()
	{
		controllerBaseNavigation.HandleCancel();

		RectTransform firstPowerSlotRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>().SpawnedItems[0].GetComponent<RectTransform>();
		teacherBubble.Show();
		teacherBubble.MoveTo(firstPowerSlotRect.position);
		teacherBubble.TeacherRight();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_powers"), delegate
		{
			ShowPowersEquip();
		});
	}

	private void ShowPowersEquip()
	{
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_power_equip"), delegate
		{
			// At this point no power is equipped yet, so the check normally closes the bubble and
			// the walkthrough waits for OnPowerSlotEquipChanged.
			CheckForTutorialEnding();
		});
	}

	/// <summary>
	/// Reacts only to the first change that leaves the slot filled; unequipping (null content) or
	/// later swaps are ignored once the flag is set.
	/// </summary>
	private void OnPowerSlotEquipChanged(ISlot<SpecialPowerDefinition> slot, SpecialPowerDefinition power)
    {
		if(!hasEquippedAPower)
        {
			if (slot.EquippedContent != null)
			{
				hasEquippedAPower = true;
				ShowExtraSlots();
			}
		}
    }

	private void ShowExtraSlots()
	{
		controllerBaseNavigation.HandleCancel();

		// Requires at least two spawned power slots, since the hint targets the second.
		RectTransform secondPowerSlotRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>().SpawnedItems[1].GetComponent<RectTransform>();
		teacherBubble.Show();
		teacherBubble.MoveTo(secondPowerSlotRect.position);
		teacherBubble.TeacherRight();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_extraslots"), delegate
		{
			ShowItems();
		});
	}

	private void ShowItems()
	{
		controllerBaseNavigation.HandleCancel();

		RectTransform firstItemSlotRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseSlotsPanel>().SpawnedItems[0].GetComponent<RectTransform>();
		teacherBubble.MoveTo(firstItemSlotRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_items"), delegate
		{
			ShowItemsEquip();
		});
	}

	private void ShowItemsEquip()
	{
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_item_equip"), delegate
		{
			CheckForTutorialEnding();
		});
	}

	/// <summary>
	/// Same latch pattern as the power slot: the first non-null equip in base item slot 0 continues
	/// with the upgrades hint.
	/// </summary>
	private void OnItemSlotEquipChanged(ISlot<BaseItemDefinition> slot, BaseItemDefinition item)
	{
		if (!hasEquippedAnItem)
		{
			if (slot.EquippedContent != null)
			{
				hasEquippedAnItem = true;
				ShowUpgrades();
			}
		}
	}

	private void ShowUpgrades()
	{
		controllerBaseNavigation.HandleCancel();

		teacherBubble.Show();
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_upgrade"), delegate
		{
			ShowWeapons();
		});
	}

	private void ShowWeapons()
	{
		controllerBaseNavigation.HandleCancel();

		RectTransform firstCharacterRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>().SpawnedItems[0].GetComponent<RectTransform>();
		teacherBubble.TeacherGoLeft();
		teacherBubble.MoveTo(firstCharacterRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_weapons"), delegate
		{
			CheckForTutorialEnding();
		});
	}

	/// <summary>
	/// Any team survivor's weapon change counts, as long as the new weapon is non-null.
	/// </summary>
	private void OnSurvivorWeaponChanged(WeaponInstance weapon)
    {
		if (!hasEquippedAWeapon)
		{
			if (weapon != null)
			{
				hasEquippedAWeapon = true;
				CheckForTutorialEnding();
			}
		}
	}

	/// <summary>
	/// Example: with a power and an item equipped but no weapon yet, the weapons hint closes here;
	/// the first non-null weapon change later re-enters with all three flags true and shows the
	/// start-mission hint.
	/// </summary>
	private void CheckForTutorialEnding()
    {
		if(hasEquippedAPower && hasEquippedAnItem && hasEquippedAWeapon)
        {
			ShowStartMission();
        }
		else
        {
			Close();
        }
    }

	private void ShowStartMission()
	{
		controllerBaseNavigation.HandleCancel();

		// After 0.1 s the active start button is looked up and the bubble points at it; closing
		// this hint ends the walkthrough.
		DOVirtual.DelayedCall(0.1f, () =>
		{
			StartButton startButton = FindObjectOfType<StartButton>();
			RectTransform startButtonRect = startButton.GetActiveButton().GetComponent<RectTransform>();
			teacherBubble.Show();
			teacherBubble.TeacherGoLeft();
			teacherBubble.MoveTo(startButtonRect.position);
			teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base2_next_mission"), delegate
			{
				Close();
			});
		});
	}
}
