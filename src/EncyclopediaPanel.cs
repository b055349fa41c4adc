/*
 * Drives the encyclopedia book: choosing a category sets the title and the unlocked count, then
 * lays that category's entries out as a two-page spread of pooled icons. It then gives the icons
 * explicit controller navigation and plays a forward or backward page-turn animation. Each rebuild
 * first returns the icons on the old pages to the pool, then moves the current icons onto those
 * old pages before new ones are spawned. selectedCategory, pageStartingIndex and nextTurnType are
 * shared between these steps. nextTurnType must be set before PopulateWithItems runs, because that
 * is where the animation trigger fires. Closing clears the category and saves unlock states
 * shortly after.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class EncyclopediaPanel : AbstractFadingInventoryPanel
{
	[SerializeField] private EncyclopediaPersistency persistency;
	[SerializeField] private SaveGameManager saveGameManager;

	private const string selectLeftPathButton = "SelectLeftPath";
	private const string selectRightPathButton = "SelectRightPath";

	#region Infobar

	[SerializeField] private List<EncyclopediaCategory> categories;
	[SerializeField] private GridLayoutGroup[] grids;
	[SerializeField] private TextMeshProUGUI TitleField;
	[SerializeField] private TextMeshProUGUI unlockedAmountField;
	[SerializeField] private Transform leftPage;
	[SerializeField] private Transform rightPage;

	/// <summary>
	/// Second set of grids and pages that receive the previous spread's icons during
	/// CleanUpAllChildren.
	/// </summary>
	[SerializeField] private GridLayoutGroup[] oldGrids;
	[SerializeField] private Transform oldLeftPage;
	[SerializeField] private Transform oldRightPage;

	private int animIdTurn = Animator.StringToHash("turnforward");
	private int animIdTurnBack = Animator.StringToHash("turnbackward");
	[SerializeField] private Animator animator;


	private enum TurnType
	{
		None,
		Forward,
		Backward
	}

	private TurnType nextTurnType;

	public List<EncyclopediaCategory> Categories => categories;

	#endregion

	#region Boss Zombie Filter

	[Header("Boss Zombie Filter")]
	[SerializeField] private ZombieTypeList allzombiesList;
	[SerializeField] private Rarity bossZombieRarity;
	/// <summary>
	/// Filled in Awake by rarity; IsBossZombie treats a null array as no boss.
	/// </summary>
	private ZombieType[] bossZombieTypes;

	#endregion

	#region Legendary Filter

	[Header("Legendary Filter")]
	[SerializeField] private WeaponTypeList allWeaponsList;
	[SerializeField] private Rarity legendaryRarity;
	private WeaponInformation[] legendaryWeaponTypes;

	#endregion

	#region SubPages

	[Header("Sub Pages")]
	[SerializeField] private GameObject subPageNavigationContainer;
	[SerializeField] private TextMeshProUGUI subPageText;
	[SerializeField] private GameObject nextButton;
	[SerializeField] private GameObject previousButton;

	#endregion

	#region LockedSkins

	[Header("Locked Skins")]
	[SerializeField] private GameObject AddSkinCodePrefab;

	#endregion

	/// <summary>
	/// Waits 0.1 seconds through DOTween, then writes the current states into saveGameManager's
	/// ES3File.
	/// </summary>
	private void SaveEncyclopediaState()
	{
		DOVirtual.DelayedCall(0.1f, () => { persistency.Save(saveGameManager.ES3File); });
	}

	#region Achievements

	[Header("Achievements")] [SerializeField] private AchievementUnlockMappingList achievementUnlockMappingList;

	#endregion

	public override void GetInfoBubble()
	{
		InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EncyclopediaInfoBubble>();
	}

	protected override void Awake()
	{
		base.Awake();
		pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;

		ClosePanel(true);

		legendaryWeaponTypes = allWeaponsList.Objects<WeaponTypeSpecification>()
			.Where(t => t.Rarity == legendaryRarity).Select(t => t.WeaponInformation).ToArray();

		bossZombieTypes = allzombiesList.Objects<ZombieType>().Where(t => t.Rarity == bossZombieRarity).ToArray();
	}

	public override void OpenPanel()
	{
		base.OpenPanel();
		GenerateToggles();
	}
	

	public void CleanUpToggles()
	{
	}

	public void GenerateToggles()
	{
		CleanUpToggles();
		SelectCategory(categories[0]);
	}

	private int pageStartingIndex = 0;
	private GameObjectPool pool;
	private EncyclopediaCategory selectedCategory;

	/// <summary>
	/// Turn direction comes from list positions: moving from index 1 to 3 is Forward, 3 to 1 is
	/// Backward, and the same category is None. The first choice after ClosePanel is also None,
	/// because selectedCategory is null then. A null category is ignored, and the spread always
	/// restarts at page 0.
	/// </summary>
	public void SelectCategory(EncyclopediaCategory category)
	{
		if (category == null)
		{
			return;
		}

		if (selectedCategory != null)
		{
			int oldIndex = categories.IndexOf(selectedCategory);
			int newIndex = categories.IndexOf(category);
			if (newIndex == oldIndex)
			{
				nextTurnType = TurnType.None;
			}
			else
			{
				nextTurnType = newIndex > oldIndex ? TurnType.Forward : TurnType.Backward;
			}
		}
		else
		{
			nextTurnType = TurnType.None;
		}

		selectedCategory = category;
		pageStartingIndex = 0;
		TitleField.text = Loca.Get(selectedCategory.CategoryName).ToUpper();

		// Counts every state above Locked, not only Unlocked.
		var unlocked = selectedCategory.Contents.Count(t => persistency.GetUnlockedState(t) > EncyclopediaUnlockState.Locked);

		unlockedAmountField.text = string.Format(Loca.Get("interface/x_unlocked"), unlocked + "/" + selectedCategory.Contents.Length);

		CleanUpAllChildren();
		PopulateWithItems();
	}

	private bool hasANextPage()
	{
		// Reads Contents[0], so the category needs at least one entry. Example: a 3x4 grid gives
		// pageSize 12 and a spread of 24; 30 skins plus the add-code button make 31, and 31 > 0 +
		// 24, so a next page exists at the start.
		var pageSize = selectedCategory.GridSize.x * selectedCategory.GridSize.y;
		var numAdditionalElements = selectedCategory.Contents[0] is CharacterSkinDefinition ? 1 : 0;
		return selectedCategory.Contents.Length + numAdditionalElements > pageStartingIndex + (pageSize * 2);
	}

	private bool hasAPreviousPage()
	{
		return pageStartingIndex > 0;
	}

	public void NextSubPage()
	{
		var pageSize = selectedCategory.GridSize.x * selectedCategory.GridSize.y;
		if (hasANextPage())
		{
			nextTurnType = TurnType.Forward;
			// Steps by a whole spread, both pages at once.
			pageStartingIndex += pageSize * 2;
			CleanUpAllChildren();
			PopulateWithItems();
		}
	}

	public void PreviousSubPage()
	{
		var pageSize = selectedCategory.GridSize.x * selectedCategory.GridSize.y;
		if (hasAPreviousPage())
		{
			nextTurnType = TurnType.Backward;
			pageStartingIndex -= pageSize * 2;
			CleanUpAllChildren();
			PopulateWithItems();
		}
	}


	/// <summary>
	/// Fills indices from pageStartingIndex up to the end of the spread or the total, putting the
	/// first pageSize on the left page and the rest on the right. With a 3x4 grid, 30 skins and
	/// pageStartingIndex 24, maxPage is min(31, 48) = 31, so indices 24 to 29 become icons and
	/// index 30 becomes the add-skin-code button.
	/// </summary>
	public override void PopulateWithItems()
	{
		var isSkinPage = selectedCategory.Contents[0] is CharacterSkinDefinition;
		var pageSize = selectedCategory.GridSize.x * selectedCategory.GridSize.y;

		foreach (var grid in grids)
		{
			grid.constraintCount = selectedCategory.GridSize.x;
			grid.cellSize = selectedCategory.IconSize;
			grid.spacing = selectedCategory.IconSpacing;
		}

		var contents = selectedCategory.Contents;
		var totalAmount = contents.Length;

		if (isSkinPage)
		{
			totalAmount++;
		}

		var maxPage = Mathf.Min(totalAmount, pageStartingIndex + (pageSize * 2));
		for (var i = pageStartingIndex; i < maxPage; i++)
		{
			var parent = i < pageStartingIndex + pageSize ? leftPage : rightPage;

			// On skin pages the slot after the last content entry holds the add-skin-code button,
			// not a content entry.
			if (isSkinPage && i == totalAmount - 1)
			{
				var skinCodeButton = pool.RequestInstance(AddSkinCodePrefab.transform, null)
					.GetComponent<AddSkinCodeButton>();
				skinCodeButton.Setup();
				var skinCodeTransform = skinCodeButton.transform;
				skinCodeTransform.SetParent(parent);
				skinCodeTransform.localScale = Vector3.one;

				spawnedItems.Add(skinCodeButton);
				continue;
			}

			var encyclopediaElement = contents[i];

			var icon = pool.RequestInstance(itemPrefab.transform, null).GetComponent<EncyclopediaIcon>();
			var iconTransform = icon.transform;
			iconTransform.SetParent(parent);
			iconTransform.localScale = Vector3.one;

			icon.Selectable = true;
			if (selectedCategory.forceIconSize)
			{
				icon.SetEntry(encyclopediaElement, selectedCategory.IconSizeOverride);
			}
			else
			{
				icon.SetEntry(encyclopediaElement, Vector2.zero);
			}

			// Achievements get their mapped unlockable attached, which
			// DisplayBubbleForHighlightedItem passes on to the bubble.
			if (encyclopediaElement is AchievementData achievement)
			{
				//find achievement -> scriptable object. Add to Icon. On open bubble, replace ach data with scriptable object data.

				var result = achievementUnlockMappingList.Mappings.FirstOrDefault(t => t.achievement == achievement)
					.Object;
				if (result != null)
				{
					icon.SetUnlockable(result);
				}
			}

			spawnedItems.Add(icon);
		}

		SetupUnityNavigation();

		subPageNavigationContainer.SetActive(hasANextPage() || hasAPreviousPage());
		nextButton.SetActive(hasANextPage());
		previousButton.SetActive(hasAPreviousPage());

		// With pageStartingIndex 24 and a 24-slot spread, curPage is 2; maxPages is ceil(31 / 24)
		// = 2, counted with the add-skin-code slot.
		var curPage = (pageStartingIndex / (pageSize * 2)) + 1;
		var maxPages = Mathf.CeilToInt((float)totalAmount / (pageSize * 2));
		subPageText.text = string.Format(Loca.Get("interface/page_x"), curPage + "/" + maxPages);

		// Highlights the first icon 0.75 seconds later, after the new icons are placed.
		DOVirtual.DelayedCall(0.75f, () => { ForceHighlightItem(0); });

		if (nextTurnType == TurnType.Forward)
		{
			animator.SetTrigger(animIdTurn);
		}
		else if (nextTurnType == TurnType.Backward)
		{
			animator.SetTrigger(animIdTurnBack);
		}
	}

	/// <summary>
	/// Items are indexed left page first, then right page, row by row. Up and down step by
	/// gridWidth across the whole list, so they also cross between the pages. Left and right step
	/// by one inside a row and jump between the pages at the row ends.
	/// </summary>
	protected override void SetupUnityNavigation()
	{
		for (var i = 0; i < spawnedItems.Count; i++)
		{
			var gridWidth = selectedCategory.GridSize.x;
			var gridHeight = selectedCategory.GridSize.y;

			var navigation = new UnityEngine.UI.Navigation
			{
				mode = Navigation.Mode.Explicit
			};

			if (i >= gridWidth)
			{
				navigation.selectOnUp = spawnedItems[i - gridWidth].MyButton;
			}

			if (i < spawnedItems.Count - gridWidth)
			{
				navigation.selectOnDown = spawnedItems[i + gridWidth].MyButton;
			}

			var x = i % gridWidth;
			if (x < gridWidth - 1)
			{
				if (i < spawnedItems.Count - 1)
				{
					navigation.selectOnRight = spawnedItems[i + 1].MyButton;
				}
			}
			else
			{
				// The last column jumps to the first column of the same row on the right page: in
				// a 3x4 grid, i = 2 gives 2 + 12 - 2 = 12.
				var correspondingIdx = i + (gridWidth * gridHeight) - (gridWidth - 1);
				if (spawnedItems.Count >= correspondingIdx + 1)
				{
					navigation.selectOnRight = spawnedItems[correspondingIdx].MyButton;
				}
			}

			if (x > 0)
			{
				navigation.selectOnLeft = spawnedItems[i - 1].MyButton;
			}
			else
			{
				// The first column jumps back to the last column of the same row on the left page:
				// i = 12 gives 12 - 12 + 3 - 1 = 2. On the left page the result is negative and no
				// link is set.
				var correspondingIdx = i - (gridWidth * gridHeight) + gridWidth - 1;
				if (correspondingIdx >= 0)
				{
					navigation.selectOnLeft = spawnedItems[correspondingIdx].MyButton;
				}
			}

			spawnedItems[i].MyButton.navigation = navigation;
		}
	}

	public override void DisplayBubbleForHighlightedItem()
	{
		var icon = highlightedItem as EncyclopediaIcon;
		var bubble = InfoBubble as EncyclopediaInfoBubble;

		bubble.SetTarget(icon.bubbleAnchorPoint.position);
		bubble.CacheEncyclopediaEntry(icon.MyEntry, true);
		bubble.SetCachedUnlockable(icon.Unlockable);
	}

	public override void HandleCancelButton()
	{
		ClosePanel();
	}

	/// <summary>
	/// Order matters. Old-page icons go back to the pool first. The old grids then copy the current
	/// layout from grids[0] before PopulateWithItems changes it. Only after that are the current
	/// icons moved across, so the outgoing spread keeps its previous layout.
	/// </summary>
	public override void CleanUpAllChildren(List<GameObject> excluding = null)
	{
		foreach (var item in spawnedItems)
		{
			item.Selectable = false;
		}
		
		foreach (Transform oldTransform in oldLeftPage)
		{
			pool.ReturnInstance(oldTransform);
		}

		foreach (Transform oldTransform in oldRightPage)
		{
			pool.ReturnInstance(oldTransform);
		}

		foreach (var grid in oldGrids)
		{
			grid.constraintCount = grids[0].constraintCount;
			grid.cellSize = grids[0].cellSize;
			grid.spacing = grids[0].spacing;
		}

		TransferAllChildren(leftPage, oldLeftPage);
		TransferAllChildren(rightPage, oldRightPage);

		spawnedItems.Clear();
	}

	/// <summary>
	/// Walks the children from the last index because each SetParent removes one. SetAsFirstSibling
	/// keeps their order, so A, B, C arrive as A, B, C.
	/// </summary>
	void TransferAllChildren(Transform oldParent, Transform newParent)
	{
		for (var i = oldParent.childCount - 1; i >= 0; i--)
		{
			var child = oldParent.GetChild(i);
			child.SetParent(newParent, false);
			child.SetAsFirstSibling();
		}
	}

	public override void ClosePanel(bool instant = false)
	{
		base.ClosePanel(instant);
		SetPanelExpanded(false, instant);
		// Null here makes the next SelectCategory use no page-turn animation.
		selectedCategory = null;

		SaveEncyclopediaState();
	}

	public override void SelectItem(AbstractSelectableIcon item)
	{
		DisplayBubbleForHighlightedItem();
	}

	/// <summary>
	/// Returns true only for ZombieType entries found among the boss types gathered in Awake.
	/// </summary>
	public bool IsBossZombie(IEncyclopediaEntry entry)
	{
		if (bossZombieTypes == null) return false;
		var zombie = entry as ZombieType;
		if (zombie == null) return false;
		return bossZombieTypes.Contains(zombie);
	}

	public bool IsLegendaryweapon(IEncyclopediaEntry entry)
	{
		if (legendaryWeaponTypes == null) return false;
		var weapon = entry as WeaponInformation;
		if (weapon == null) return false;
		return legendaryWeaponTypes.Contains(weapon);
	}
}
