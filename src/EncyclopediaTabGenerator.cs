/*
 * Builds one toggle tab per panel category each time the encyclopedia opens. While the panel is
 * expanded, the left and right path buttons move between those tabs. It finds the panel among its
 * parents in Start and listens to the panel's open-state event, so it must sit under an
 * EncyclopediaPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncyclopediaTabGenerator : MonoBehaviour
{
	private const string selectLeftPathButton = "SelectLeftPath";
	private const string selectRightPathButton = "SelectRightPath";

	[SerializeField] private Transform content;
	[SerializeField] private EncyclopediaCategoryTab tabPrefab;
	[SerializeField] private ToggleGroup toggleGroup;

	private EncyclopediaPanel encyclopediaPanel;
	
	private InputInformation inputInformation;

	private void Start()
	{
		inputInformation = GameObjectSingleton<InputInformation>.Instance;
		
		encyclopediaPanel = GetComponentInParent<EncyclopediaPanel>();
		encyclopediaPanel.OnOpenStateChanged += OnPanelOpened;
	}

	private void OnDestroy()
	{
		if (encyclopediaPanel != null)
		{
			encyclopediaPanel.OnOpenStateChanged -= OnPanelOpened;
		}
	}

	public void OnPanelOpened(bool open)
	{
		if (!open)
			return;

		// Old tabs are destroyed before new ones are made, so reopening does not stack duplicates;
		// Destroy takes effect at the end of the frame.
		foreach (Transform child in content)
			Destroy(child.gameObject);

		var first = false;
		foreach (var category in encyclopediaPanel.Categories)
		{
			var tab = Instantiate(tabPrefab, Vector3.zero, Quaternion.identity, content);
			tab.SetCategory(category, toggleGroup);

			// Only the first tab created is switched on.
			if (!first)
			{
				tab.GetComponent<Toggle>().isOn = true;
				first = true;
			}
		}
	}

	private void Update()
	{
		if (!encyclopediaPanel.IsExpanded)
			return;
		
		var KeyBoardPrev = inputInformation.GetButtonDown(selectLeftPathButton);
		var KeyBoardNext = inputInformation.GetButtonDown(selectRightPathButton);
		if (!KeyBoardPrev && !KeyBoardNext)
			return;
		
		var currentIndex = currentToggleIndex();
		var tabCount = encyclopediaPanel.Categories.Count;
		// Previous wins when both buttons go down in the same frame. Moves stop at the first and
		// last tab instead of wrapping.
		if (KeyBoardPrev)
		{
			if (currentIndex > 0)
				SelectToggle(currentIndex - 1);
		}
		else if (KeyBoardNext)
		{
			if (currentIndex < (tabCount - 1))
				SelectToggle(currentIndex + 1);
		}
	}

	/// <summary>
	/// Falls back to 0 when no tab is on.
	/// </summary>
	private int currentToggleIndex()
	{
		for (var i = 0; i < content.childCount; i++)
			if (content.GetChild(i).GetComponent<Toggle> ().isOn)
				return i;
		
		return 0;
	}
	
	private void SelectToggle (int index) =>
		content.GetChild(index).GetComponent<Toggle> ().isOn = true;
}
