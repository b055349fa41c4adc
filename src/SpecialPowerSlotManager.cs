/*
 * Scene-bound singleton that gathers power slots from the scene's slot proxies and the scene's
 * usables whose token is a special power, and unlocks slots one at a time. Slots are cached in
 * sibling order and resolved lazily. Clear unequips every slot and drops the cache, so the next
 * access scans the scene again. NextSlotCost prices the next slot from how many slots are already
 * unlocked.
 */
using System;
using System.Linq;
using UnityEngine;

public class SpecialPowerSlotManager : GameObjectSingleton<SpecialPowerSlotManager>, ISlotManager<PowerSlot, SpecialPowerDefinition>
{
	/// <summary>
	/// False, so the manager is destroyed with its scene.
	/// </summary>
	protected override bool dontDestroyOnLoad
	{
		get
		{
			return false;
		}
	}

	public PowerSlot[] Slots
	{
		get
		{
			if (this._slots == null)
			{
				this.resolveSlots();
			}
			return this._slots;
		}
	}

	public Usable[] SpecialPowerUsables
	{
		get
		{
			this.resolvePowerUsables();
			return this._specialPowerUsables;
		}
	}

	public int NextSlotCost
	{
		get
		{
			int nextSlotNumber = this.Slots.Count((PowerSlot s) => s.IsUnlocked) + 1;
			// Example: with 2 slots unlocked the next is slot 3, and 3 * 40 * 1.05^3 = 138.9,
			// divided by 10 is 13.9, rounded to 14, giving a cost of 140. The result is always a
			// multiple of 10.
			return Mathf.RoundToInt((nextSlotNumber * 40) * Mathf.Pow(1.05f, nextSlotNumber) / 10f) * 10;
		}
	}

	public int NumSlots
	{
		get
		{
			return this.Slots.Length;
		}
	}

	public int UnlockedSlotCount
	{
		get
		{
			return this.Slots.Count((PowerSlot s) => s.IsUnlocked);
		}
	}

	public PowerSlot NextLockedSlot
	{
		get
		{
			return this.Slots.FirstOrDefault((PowerSlot s) => !s.IsUnlocked);
		}
	}

	public event Action<PowerSlot> OnSlotUnlocked;

	private void Awake()
	{
		this.resolveSlots();
		this.resolvePowerUsables();
	}

	private void resolvePowerUsables()
	{
		// An empty result is scanned again on the next access; a non-empty one is kept for good.
		if (this._specialPowerUsables == null || this._specialPowerUsables.Length == 0)
		{
			// FindObjectsOfTypeAll also returns assets and inactive objects, and the valid-scene
			// check keeps only instances placed in a scene.
			this._specialPowerUsables = (from u in Resources.FindObjectsOfTypeAll<Usable>()
			where u.gameObject.scene.IsValid() && u.TokenType is SpecialPowerDefinition
			select u).ToArray<Usable>();
		}
	}

	private void resolveSlots()
	{
		if (this._slots != null)
		{
			return;
		}
		// FindObjectsOfType returns only active proxies. The sibling index is counted within each
		// proxy's own parent, so the order is meaningful only for proxies that share a parent.
		SpecialPowerSlotProxy[] slotProxies = (from s in UnityEngine.Object.FindObjectsOfType<SpecialPowerSlotProxy>()
		orderby s.transform.GetSiblingIndex()
		select s).ToArray<SpecialPowerSlotProxy>();
		this._slots = slotProxies.Select((SpecialPowerSlotProxy s) => s.Slot).ToArray<PowerSlot>();
	}

	public void Clear()
	{
		this.resolveSlots();
		foreach (PowerSlot powerSlot in this.Slots)
		{
			powerSlot.Equip(null);
		}
		// Dropping the cache after unequipping forces the slots to be resolved again.
		this._slots = null;
	}

	public void UnlockNextSlot()
	{
		// Unlocks the first locked slot in order; when every slot is unlocked nothing happens and
		// no event fires.
		PowerSlot powerSlot = this.Slots.FirstOrDefault((PowerSlot s) => !s.IsUnlocked);
		if (powerSlot != null)
		{
			powerSlot.IsUnlocked = true;
			Action<PowerSlot> onSlotUnlocked = this.OnSlotUnlocked;
			if (onSlotUnlocked == null)
			{
				return;
			}
			onSlotUnlocked(powerSlot);
		}
	}

	private Usable[] _specialPowerUsables;

	private PowerSlot[] _slots;
}
