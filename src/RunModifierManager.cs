/*
 * Activates run modifiers at set points of a run. Game-scope modifiers run once in Awake,
 * wave-scope ones at each wave start, and character-scope ones both when a survivor is added and
 * after spawning finishes. Before any of these, Awake disables every modifier in the unfiltered
 * list that reports NeedsReset, so modifiers that were filtered out are reset too. The filtered
 * list is evaluated again on each access.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RunModifierManager : MonoBehaviour
{
	private AbstractRunModifier[] filteredBuffs
	{
		get
		{
			return this.filteredBuffList.Objects<AbstractRunModifier>();
		}
	}

	private AbstractRunModifier[] unfilteredBuffs
	{
		get
		{
			return this.filteredBuffList.UnfilteredObjects<AbstractRunModifier>();
		}
	}

	private void Awake()
	{
		foreach (AbstractRunModifier abstractRunModifier in from t in this.unfilteredBuffs
		where t.NeedsReset
		select t)
		{
			// The reset runs before ApplyStartModifiers, so game-scope modifiers are activated
			// only after the reset.
			abstractRunModifier.DisableModifier();
		}
		this.gameManager = RAGameManager.FindInstance();
		this.survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
		this.ApplyStartModifiers();
		this.gameManager.WaveStarted += this.ApplyWaveModifier;
		this.survivorManager.SurvivorAdded += this.ApplyCharacterBuffs;
		this.survivorManager.FinishedSpawning += this.ApplyCharacterBuffsAll;
	}

	private void ApplyCharacterBuffsAll(IEnumerable<CharacterBehaviour> obj)
	{
		foreach (AbstractRunModifier abstractRunModifier in from t in this.filteredBuffs
		where t.Scope == ModifierScope.Character
		select t)
		{
			// Character-scope modifiers can be activated several times per run: once for each
			// added survivor and again after spawning. The event arguments are not passed on.
			abstractRunModifier.ActivateModifier();
		}
	}

	private void ApplyCharacterBuffs(CharacterBehaviour obj)
	{
		foreach (AbstractRunModifier abstractRunModifier in from t in this.filteredBuffs
		where t.Scope == ModifierScope.Character
		select t)
		{
			abstractRunModifier.ActivateModifier();
		}
	}

	private void ApplyWaveModifier(int obj)
	{
		foreach (AbstractRunModifier abstractRunModifier in from t in this.filteredBuffs
		where t.Scope == ModifierScope.Wave
		select t)
		{
			abstractRunModifier.ActivateModifier();
		}
	}

	private void ApplyStartModifiers()
	{
		foreach (AbstractRunModifier abstractRunModifier in from t in this.filteredBuffs
		where t.Scope == ModifierScope.Game
		select t)
		{
			abstractRunModifier.ActivateModifier();
		}
	}

	[SerializeField]
	private AbstractObjectListFilter filteredBuffList;

	private RAGameManager gameManager;

	private SurvivorManager survivorManager;
}
