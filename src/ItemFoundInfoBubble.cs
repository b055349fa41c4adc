/*
 * Shows a popup for each inventory item gained and each map piece revealed while the GUI is in the
 * Game state. Awake subscribes to those events and OnDestroy unsubscribes from them. Items wait in
 * a first-in, first-out list. A non-null queueTween means a popup is on screen, and its delayed
 * call moves on to the next item after bubbleStayDuration. DisplayPopup stores the item in
 * cachedItem and calls SetTarget, and ApplyCachedInformation fills the fields from that cache and
 * then clears it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemFoundInfoBubble : AbstractInfoBubble
{
	/// <summary>
	/// Wraps a map piece's sprite and number as an IEquipable, so it can travel through the same
	/// queue and display code as real items.
	/// </summary>
	public class MapPieceProxy : IEquipable
	{
		private int index;

		private Sprite icon;

		public Sprite Icon => icon;

		/// <summary>
		/// Puts the piece number into a localized template.
		/// </summary>
		public string Name => string.Format(Loca.Get("interface/map_piece_x"), index);

		public string Description => "";

		public bool IsEquipped { get; set; }

		public event Action<IEquipable> EquipStatusChanged;

		public MapPieceProxy(Sprite _icon, int _index)
		{
			icon = _icon;
			index = _index;
		}
	}

	private const string item_found = "interface/item_found";

	private const string item_purchased = "interface/item_purchased";

	[SerializeField]
	private TextMeshProUGUI headingField;

	private const string type_weapon = "interface/type_weapon";

	private const string type_baseitem = "interface/type_base_item";

	private const string type_specialpower = "interface/type_special_power";

	private const string type_mapPiece = "interface/type_map_piece";

	[SerializeField]
	private MapPieceManager mapPieceManager;

	[SerializeField]
	private Inventory[] inventories;

	[SerializeField]
	private TextMeshProUGUI itemNameField;

	[SerializeField]
	private GameObject itemTypeObject;

	[SerializeField]
	private TextMeshProUGUI itemTypeField;

	[SerializeField]
	private Image itemImageField;

	[SerializeField]
	private Image border;

	[SerializeField]
	private Image weaponBadgeField;

	[SerializeField]
	private Color blueprintColor;

	[SerializeField]
	private Color specialPowerColor;

	[SerializeField]
	private Color mapPieceColor;

	[SerializeField]
	private float bubbleStayDuration;

	private IEquipable cachedItem;

	private List<IEquipable> queue = new List<IEquipable>();

	private Tween queueTween;

	private GUIStateManager guiStateManager;

	protected override void Awake()
	{
		base.Awake();
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		mapPieceManager.OnPiecesUpdated += OnMapPiecesUpdated;
		foreach (Inventory inventory in inventories)
		{
			inventory.ItemAdded += OnItemAddedToInventory;
		}
	}

	private void OnMapPiecesUpdated(int pieceIndex)
	{
		// Piece numbers start at 1, so piece 1 uses entry 0 of RevealedPieceRepresentations.
		// Values of zero or less are ignored.
		if (pieceIndex > 0 && guiStateManager.CurrentState == GUIState.Game)
		{
			MapPieceProxy equipable = new MapPieceProxy(mapPieceManager.RevealedPieceRepresentations[pieceIndex - 1], pieceIndex);
			AddPopupToQueue(equipable);
		}
	}

	private void OnDestroy()
	{
		if (mapPieceManager != null)
		{
			mapPieceManager.OnPiecesUpdated -= OnMapPiecesUpdated;
		}
		foreach (Inventory inventory in inventories)
		{
			if (inventory != null)
			{
				inventory.ItemAdded -= OnItemAddedToInventory;
			}
		}
	}

	private void OnItemAddedToInventory(IEquipable equipable, bool systemAdd)
	{
		// Items added by the system, or added outside the Game state, get no popup.
		if (!systemAdd && guiStateManager.CurrentState == GUIState.Game)
		{
			AddPopupToQueue(equipable);
		}
	}

	public void AddPopupToQueue(IEquipable item)
	{
		queue.Add(item);
		// When a popup is already showing, the item just waits, because the running delayed call
		// will reach it later.
		if (queueTween == null)
		{
			DisplayNextPopup();
		}
	}

	public void DisplayNextPopup()
	{
		if (queue.Count == 0)
		{
			// Clearing queueTween marks the bubble as idle, so the next AddPopupToQueue shows its
			// item at once.
			queueTween = null;
			SetPanelExpanded(expand: false);
		}
		else
		{
			// The front item is shown first and then removed, which keeps arrival order.
			DisplayPopup(queue[0]);
			queue.RemoveAt(0);
		}
	}

	public void DisplayPopup(IEquipable item)
	{
		cachedItem = item;
		SetTarget(base.transform.position);
		queueTween = DOVirtual.DelayedCall(bubbleStayDuration, delegate
		{
			DisplayNextPopup();
		});
	}

	public void DismissCurrentItem()
	{
		if (queueTween != null)
		{
			// Killing the pending delayed call stops it from moving the queue on a second time
			// after this manual step.
			queueTween.Kill();
		}
		DisplayNextPopup();
	}

	public override void ApplyCachedInformation()
	{
		// The heading is chosen by the GUI state at the moment the information is applied: found
		// in Game, purchased otherwise.
		headingField.text = Loca.Get((guiStateManager.CurrentState == GUIState.Game) ? "interface/item_found" : "interface/item_purchased").ToUpper();
		itemNameField.text = cachedItem.Name.ToUpper();
		itemImageField.sprite = cachedItem.Icon;
		itemImageField.SetNativeSize();
		string itemTypeText = GetItemTypeString(cachedItem);
		// The type row is hidden when GetItemTypeString returns an empty string, which happens for
		// map pieces and for any type it doesn't match.
		itemTypeObject.SetActive(itemTypeText != "");
		itemTypeField.text = itemTypeText.ToUpper();
		if (cachedItem is InventoryWeapon)
		{
			InventoryWeapon inventoryWeapon = cachedItem as InventoryWeapon;
			// The rarity badge is only shown when the rarity has an icon, while the border always
			// takes the rarity colour.
			weaponBadgeField.gameObject.SetActive(inventoryWeapon.BuildInformation.WeaponType.Rarity.RarityIcon != null);
			weaponBadgeField.sprite = inventoryWeapon.BuildInformation.WeaponType.Rarity.RarityIcon;
			weaponBadgeField.color = inventoryWeapon.BuildInformation.WeaponType.Rarity.Color;
			border.color = inventoryWeapon.BuildInformation.WeaponType.Rarity.Color;
		}
		else
		{
			weaponBadgeField.gameObject.SetActive(value: false);
			// For a type none of these checks match, the border keeps whatever colour the previous
			// popup left.
			if (cachedItem is BaseItemDefinition)
			{
				border.color = blueprintColor;
			}
			else if (cachedItem is SpecialPowerDefinition)
			{
				border.color = specialPowerColor;
			}
			else if (cachedItem is MapPieceProxy)
			{
				border.color = mapPieceColor;
			}
		}
		cachedItem = null;
	}

	private string GetItemTypeString(IEquipable item)
	{
		if (item is InventoryWeapon)
		{
			return Loca.Get("interface/type_weapon");
		}
		if (item is BaseItemDefinition)
		{
			return Loca.Get("interface/type_base_item");
		}
		if (item is SpecialPowerDefinition)
		{
			return Loca.Get("interface/type_special_power");
		}
		return "";
	}
}
