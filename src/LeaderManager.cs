/*
 * Picks one surviving team member as leader once the survivor manager reports that spawning has
 * finished, puts the configured leader buffs on that character, and passes leadership on when the
 * leader is completely damaged. A character whose stats already carry the leader flag is kept;
 * otherwise the highest-level survivor is chosen. Buffs come from the daily mode's list while that
 * mode is active, and from the serialized filtered list otherwise. Subscribers to
 * NewLeaderAssigned are told after each successful change.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LeaderManager : MonoBehaviour
{
	public CharacterBehaviour CurrentLeader { get; private set; }

	public AbstractCharacterBoostEffect[] CurrentActivatedBuffs
	{
		get
		{
			return this.filteredBuffs;
		}
	}

	public event Action<CharacterBehaviour> NewLeaderAssigned;

	/// <summary>
	/// Evaluated on every access, so applying and removing buffs each read whichever source is
	/// active at that moment.
	/// </summary>
	private AbstractCharacterBoostEffect[] filteredBuffs
	{
		get
		{
			if (GameObjectSingleton<DailyModeController>.Instance.Active)
			{
				return GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.LeaderBuffs;
			}
			return this.filteredBuffList.Objects<AbstractCharacterBoostEffect>();
		}
	}

	private CharacterBehaviour[] allCharacters
	{
		get
		{
			return GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
		}
	}

	private void Awake()
	{
		this.survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
		// Leader setup waits for the spawn event; OnDestroy removes this handler again if the
		// manager was found.
		this.survivorManager.FinishedSpawning += this.SetupLeader;
	}

	private void OnDestroy()
	{
		if (this.survivorManager != null)
		{
			this.survivorManager.FinishedSpawning -= this.SetupLeader;
		}
	}

	private void SetupLeader(System.Collections.Generic.IEnumerable<CharacterBehaviour> obj)
	{
		// The event's argument is ignored and the current alive team is read again; a character
		// that was already flagged as leader, for example from saved stats, keeps the role.
		CharacterBehaviour existingLeader = this.allCharacters.FirstOrDefault((CharacterBehaviour t) => t.Character.Stats.IsLeader);
		if (existingLeader != null)
		{
			this.AssignNewLeader(existingLeader);
			return;
		}
		this.AssignNewLeader(null);
	}

	private void ApplyBuffs(CharacterBehaviour character)
	{
		foreach (AbstractCharacterBoostEffect boostEffect in this.filteredBuffs)
		{
			boostEffect.ActivateBoostForCharacter(character);
		}
	}

	private void RemoveBuffs(CharacterBehaviour character)
	{
		foreach (AbstractCharacterBoostEffect boostEffect in this.filteredBuffs)
		{
			boostEffect.DisableBoostForCharacter(character);
		}
	}

	private void checkNewLeaderAssignment(IDamagable arg1, Damage arg2)
	{
		// Runs on every hit the leader takes, and only a completely damaged leader triggers a new
		// choice.
		if (!this.CurrentLeader.IsCompletelyDamaged)
		{
			return;
		}
		this.AssignNewLeader(null);
	}

	private void AssignNewLeader(CharacterBehaviour character = null)
	{
		// Reassigning the current leader is a no-op, so its buffs are never applied twice.
		if (this.CurrentLeader != null && character == this.CurrentLeader)
		{
			return;
		}
		// The old leader loses its damage handler and buffs before a successor is picked.
		if (this.CurrentLeader != null)
		{
			this.CurrentLeader.ReceivedDamage -= this.checkNewLeaderAssignment;
			this.RemoveBuffs(this.CurrentLeader);
		}
		// With no explicit character, the highest Level wins. OrderByDescending is stable, so on a
		// tie the survivor that comes first in the team array is kept. An empty team yields null.
		CharacterBehaviour currentLeader = (character == null) ? this.allCharacters.OrderByDescending((CharacterBehaviour t) => t.Character.Stats.Level).FirstOrDefault<CharacterBehaviour>() : character;
		if (currentLeader == null)
		{
			// No candidate: CurrentLeader keeps its previous value and no event fires.
			return;
		}
		// This flag is what SetupLeader looks for when spawning finishes.
		currentLeader.Character.Stats.IsLeader = true;
		this.CurrentLeader = currentLeader;
		this.ApplyBuffs(this.CurrentLeader);
		this.CurrentLeader.ReceivedDamage += this.checkNewLeaderAssignment;
		Action<CharacterBehaviour> newLeaderAssigned = this.NewLeaderAssigned;
		if (newLeaderAssigned == null)
		{
			return;
		}
		newLeaderAssigned(this.CurrentLeader);
	}

	[SerializeField]
	private AbstractScriptableObjectList filteredBuffList;

	private SurvivorManager survivorManager;
}
