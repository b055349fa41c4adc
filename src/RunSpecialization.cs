/*
 * Asset describing a run specialization. It names the objects a run starts with, the objects
 * unlocked by level, its signature objects, and the power and item lists to draw from. Unlock
 * progress comes from the Leveling assigned at runtime, and the unlockable at zero-based index n
 * becomes available at level n + 2.
 */
using System;
using System.Linq;
using UnityEngine;

public class RunSpecialization : ScriptableObject
{
	public string UnlockRequirement
	{
		get
		{
			return this.unlockRequirement;
		}
	}

	public Color SpecializationColor
	{
		get
		{
			return this.specializationColor;
		}
	}

	public int CurrentLevel
	{
		get
		{
			return this.Leveling.Level;
		}
	}

	public ScriptableObject[] Initials
	{
		get
		{
			return this.initials;
		}
	}

	public ScriptableObject[] Unlockables
	{
		get
		{
			return this.unlockables;
		}
	}

	public Leveling Leveling { get; set; }

	/// <summary>
	/// Virtual and always true here; a subclass can override it.
	/// </summary>
	public virtual bool IsUnlocked
	{
		get
		{
			return true;
		}
	}

	public string SpecializationId
	{
		get
		{
			return this.specializationId;
		}
	}

	public bool IsInitial(ScriptableObject obj)
	{
		return this.initials.Any((ScriptableObject i) => i == obj);
	}

	public bool Locks(ScriptableObject obj)
	{
		return this.unlockables.Any((ScriptableObject u) => u == obj);
	}

	public bool IsAvailable(ScriptableObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		// Example: index 0 needs level 2 and index 3 needs level 5. An object that is not among
		// the unlockables is never available through this method, even if it is listed in
		// initials.
		int unlockIndex = Array.IndexOf<ScriptableObject>(this.unlockables, obj);
		return unlockIndex != -1 && this.CurrentLevel >= unlockIndex + 2;
	}

	public bool HasEverythingUnlocked()
	{
		// True when unlockables is empty.
		return this.unlockables.All((ScriptableObject t) => this.IsAvailable(t));
	}

	public bool IsSignature(ScriptableObject obj)
	{
		return this.signatures.Any((ScriptableObject s) => s == obj);
	}

	[SerializeField]
	private string specializationId;

	[SerializeField]
	private string specializationName;

	[SerializeField]
	private Color specializationColor;

	[SerializeField]
	private string unlockRequirement;

	public AbstractScriptableObjectList possiblePowers;

	public AbstractScriptableObjectList possibleItems;

	public bool randomPower;

	public bool randomItem;

	[SerializeField]
	private Sprite icon;

	[SerializeField]
	private ScriptableObject[] initials;

	[SerializeField]
	private ScriptableObject[] unlockables;

	[SerializeField]
	private ScriptableObject[] signatures;
}
