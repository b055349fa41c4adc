/*
 * Keeps every encyclopedia entry's unlock state in memory as an int keyed by entry Id, and writes
 * or reads the whole dictionary under one Easy Save key. Triggers call SetUnlockState, which
 * stores the change and raises OnUnlockStateChanged for listeners. The panel and the new-entry
 * bubble read states through GetUnlockedState.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Encyclopedia/Persistency")]
public class EncyclopediaPersistency : ScriptableObject, ISubPersistencyModule
{
	private const string saveKey = "enc";

	public void Save(ES3File es3)
	{
		es3.Save(saveKey, UnlockStates);
	}

	/// <summary>
	/// Replaces the states only when the key exists; otherwise the in-memory states stay as they
	/// were.
	/// </summary>
	public void Load(ES3File es3, float loadedVersion, float currentVersion)
	{
		if (es3.KeyExists(saveKey))
		{
			UnlockStates.Clear();

			var loaded = es3.Load<Dictionary<string, int>>(saveKey);

			foreach (var state in loaded)
			{
				UnlockStates.Add(state.Key, state.Value);
			}
		}
	}

	public void Clear(ES3File es3)
	{
		UnlockStates.Clear();
		es3.DeleteKey(saveKey);
	}

	private readonly Dictionary<string, int> UnlockStates = new Dictionary<string, int>();

	public event System.Action<IEncyclopediaEntry, EncyclopediaUnlockState> OnUnlockStateChanged;

	public EncyclopediaUnlockState GetUnlockedState(IEncyclopediaEntry entry)
	{
		// An Id not in the dictionary leaves state at 0, the enum's zero value.
		int state;
		UnlockStates.TryGetValue(entry.Id, out state);
		return (EncyclopediaUnlockState)state;
	}

	public bool IsUnlocked(IEncyclopediaEntry entry)
	{
		return GetUnlockedState(entry) >= EncyclopediaUnlockState.Unlocked;
	}

	/// <summary>
	/// Remove followed by Add overwrites an existing Id without a duplicate-key exception.
	/// </summary>
	private void Save(IEncyclopediaEntry entry, EncyclopediaUnlockState state)
	{
		UnlockStates.Remove(entry.Id);
		UnlockStates.Add(entry.Id, (int)state);
	}

	public void SetUnlockState(IEncyclopediaEntry entry, bool unlocked)
	{
		// Does nothing while the daily mode controller is active, so nothing unlocks through this
		// overload there.
		if (GameObjectSingleton<DailyModeController>.Instance.Active) return;
		SetUnlockState(entry, unlocked ? EncyclopediaUnlockState.Unlocked : EncyclopediaUnlockState.Locked);
	}

	public void SetUnlockState(IEncyclopediaEntry entry, EncyclopediaUnlockState state)
	{
		var oldState = GetUnlockedState(entry);
		if (oldState == state)
		{
			return;
		}
		// An entry already Seen is not set back to Unlocked by a later unlock.
		if (oldState == EncyclopediaUnlockState.Seen && state == EncyclopediaUnlockState.Unlocked)
		{
			return;
		}

		Save(entry, state);
		OnUnlockStateChanged?.Invoke(entry, state);
	}
}
