/*
 * Shows a new-entry marker while any entry in its categories is in the Unlocked state, a state
 * SetUnlockState never returns to from Seen. The list is rebuilt from persistency each time the
 * object is enabled and then kept current through OnUnlockStateChanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewEncyclopediaEntryBubble : MonoBehaviour
{
	[SerializeField] private EncyclopediaPersistency persistency;
	[SerializeField] private GameObject NewEntryBubble;
	[SerializeField] private List<EncyclopediaCategory> categories = new List<EncyclopediaCategory>();
	public List<EncyclopediaCategory> Categories { get => categories; set => categories = value; }

	private List<IEncyclopediaEntry> newEntries = new List<IEncyclopediaEntry>();

	private void OnEnable()
	{
		persistency.OnUnlockStateChanged += OnUnlockStateChanged;

		FindNewEntries();
	}

	private void OnDisable()
	{
		if (persistency != null)
			persistency.OnUnlockStateChanged -= OnUnlockStateChanged;
	}

	private void CleanUp()
	{
		newEntries.Clear();
	}

	public void FindNewEntries()
	{
		CleanUp();

		// With no categories the list stays empty and visibility is not updated.
		if (categories.Count == 0)
			return;

		newEntries = categories.SelectMany(t => t.Contents).Where(t => persistency.GetUnlockedState(t) == EncyclopediaUnlockState.Unlocked).ToList();
		UpdateVisibility();
	}

	private void OnUnlockStateChanged(IEncyclopediaEntry entry, EncyclopediaUnlockState state)
	{
		// Only entries already in the list or in a watched category are handled. Any state other than Unlocked removes the
		// entry, and the marker hides once the list is empty.
		if (!newEntries.Contains(entry) && !categories.Any(c => c.Contents.Contains(entry)))
		{
			return;
		}

		switch (state)
		{
		case EncyclopediaUnlockState.Unlocked:
			if (!newEntries.Contains(entry))
				newEntries.Add(entry);
			break;
		default:
			newEntries.Remove(entry);
			break;
		}
		UpdateVisibility();
	}

	private void UpdateVisibility()
	{
		NewEntryBubble.SetActive(newEntries.Count > 0);
	}
}
