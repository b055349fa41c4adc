// The "Game" scene's base (jobs J30-J33): the survivors' panel with a portrait per survivor, the weapon inventory panel
// (weapon cards, sell and repair), the info bubbles, the survivor and item upgraders, the leader manager (the popup that
// asks before each payment is the merchant's); and as further parts the base item slots and panels, and the special
// power slots and panels with the dice.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The base's weapon inventory (the asset the panels, portraits and scrapper share).</summary>
        public static Inventory WeaponInventory { get; private set; }

        static PanelTweenSetting panelTween;
        static WeaponInventoryPanel weaponPanel;

        /// <summary>A UI object: a RectTransform and the components, under the parent.</summary>
        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = Make(name, parent, typeof(RectTransform));
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        static T Ui<T>(string name, Transform parent) where T : Component => Ui(name, parent, typeof(T)).GetComponent<T>();

        /// <summary>Adds the base to the "Game" scene over the scene's own team (the one the InitialSurvivorSpawner and the
        /// SurvivorManager spawn from the run state), with leader buffs as given; it uses the scene's pieces (its weapon
        /// inventory, event system, prompt, merchant, level-up feedback). Further parts of the base (base items, power slots)
        /// are added under the canvas by the given builders.</summary>
        public static void AddBase(AbstractCharacterBoostEffect[] leaderBuffs, params Action<Transform>[] parts)
        {
            panelTween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            WeaponInventory = (Inventory)Get(UnityEngine.Object.FindObjectOfType<InitialSurvivorSpawner>(true), "weaponInventory");
            var root = Make("BaseUI", null).transform;
            root.gameObject.SetActive(false);
            var canvas = Ui("Canvas", root, typeof(Canvas), typeof(CanvasScaler)).transform;

            Set(Make("LeaderManager", root, typeof(LeaderManager)).GetComponent<LeaderManager>(), "filteredBuffList",
                Set(ScriptableObject.CreateInstance<LeaderBoostEffectList>(), "objects", (ScriptableObject[])leaderBuffs));
            var comparison = Ui("WeaponComparisonBubble", canvas, typeof(CanvasGroup));
            Fill(WithStatBars(WithModLines(comparison.AddComponent<PopupWeaponDisplay>())));
            Fill(comparison.AddComponent<WeaponComparisonBubble>());
            var bubble = Ui("CharacterInfoBubble", canvas, typeof(CanvasGroup));
            Fill(bubble.AddComponent<PopupCharacterDisplay>());
            Fill(WithStatBars(WithModLines(bubble.AddComponent<PopupWeaponDisplay>())));
            Fill(bubble.AddComponent<WeaponStatComparer>());
            Fill(bubble.AddComponent<CharacterInfoBubble>());
            Set(UnityEngine.Object.FindObjectOfType<MerchantShop>(), "weaponInventory", WeaponInventory);
            Fill(Ui("TeacherBubble", canvas, typeof(CanvasGroup), typeof(TeacherBubble)).GetComponent<TeacherBubble>());
            Fill(Ui("FoodBalance", canvas, typeof(FoodBalanceOverview)).GetComponent<FoodBalanceOverview>());
            Fill(Ui("PartsBalance", canvas, typeof(GameBalanceOverview)).GetComponent<GameBalanceOverview>());
            Make("SurvivorUpgrader", root, typeof(SurvivorUpgrader));
            AddFeeding(); // the food effect and the transfer of the run's loot at the base
            Set(Make("WeaponScrapper", root, typeof(WeaponScrapper)).GetComponent<WeaponScrapper>(), "weaponInventory", WeaponInventory);
            Make("WeaponRepairer", root, typeof(WeaponRepairer));
            Make("UpgradeCostModifierProvider", root, typeof(UpgradeCostModifierProvider));
            Set(Make("EquipableItemUpgrader", root, typeof(EquipableItemUpgrader)).GetComponent<EquipableItemUpgrader>(), "upgradeSound", Sound("upgrade"));
            AddWeaponPanel(canvas);
            AddCharacterPanel(canvas);
            foreach (var part in parts) part(canvas);

            root.gameObject.SetActive(true);
        }

        /// <summary>Gives each empty serialized UI field of the component (objects, transforms, images, texts, canvas
        /// groups, buttons) a child of its own, as the prefab would hold; returns the component.</summary>
        static T Fill<T>(T component) where T : Component
        {
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(flags))
                {
                    if (field.GetValue(component) != null && !field.GetValue(component).Equals(null)) continue;
                    var t = field.FieldType;
                    if (t == typeof(GameObject)) field.SetValue(component, Ui(field.Name, component.transform));
                    else if (t == typeof(Transform) || t == typeof(RectTransform)) field.SetValue(component, Ui(field.Name, component.transform).transform);
                    else if (t == typeof(Image) || t == typeof(TextMeshProUGUI) || t == typeof(CanvasGroup) || t == typeof(Button))
                        field.SetValue(component, Ui(field.Name, component.transform, t).GetComponent(t));
                    else if (t == typeof(PanelTweenSetting)) field.SetValue(component, panelTween);
                }
            return component;
        }

        static object Get(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null) return info.GetValue(target);
            }
            return null;
        }

        /// <summary>Adds a survivor's rank (level-ups, the skin's skill) and its emotes to the character prefab.</summary>
        static void AddRankAndEmotes(GameObject prefab)
        {
            var rank = Make("Rank", prefab.transform, typeof(CharacterRank)).GetComponent<CharacterRank>();
            Set(rank, "particle", Make("LevelUp", rank.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Set(rank, "skillIcon", Ui<Image>("SkillIcon", rank.transform));
            Set(rank, "levelUpSound", Sound("levelup"));
            var bubble = Fill(EngineLoop.CreatePrefab("EmoteBubble").AddComponent<EmoteBubble>());
            Set(Set(bubble, "emoteField", Ui<Image>("Emote", bubble.transform)), "emoteMappings", new EmoteMapping[0]);
            var emotes = Make("Emotes", prefab.transform, typeof(EmoteController)).GetComponent<EmoteController>();
            Set(Set(emotes, "emotePrefab", bubble), "transToCopy", emotes.transform);
            Set(emotes, "globalSetting", new EmoteCalculationSetting());
        }

        static VariableSound Sound(string name) =>
            Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new[] { AudioClip.Create(name, 4410, 1, 44100, false) });

        /// <summary>The weapon inventory panel: a grid of weapon cards (prefab), new-item badge, the sell-all button of the
        /// starting weapons' rarity.</summary>
        static void AddWeaponPanel(Transform canvas)
        {
            var go = Ui("WeaponInventoryPanel", canvas);
            go.SetActive(false);
            var panel = weaponPanel = go.AddComponent<WeaponInventoryPanel>();
            Set(panel, "tweenSetting", panelTween);
            Set(panel, "inventory", WeaponInventory);
            Set(panel, "collums", 2);
            Set(panel, "maxRows", 3);
            Set(panel, "content", Ui("Content", go.transform).transform);
            Set(panel, "navigationButtons", Ui("Navigation", go.transform));
            Set(panel, "pageNumberDisplay", Ui<TextMeshProUGUI>("Page", go.transform));
            Set(panel, "sellButtonContainer", Ui("SellButtons", go.transform));
            Set(panel, "ribbonObject", Ui("Ribbon", go.transform));
            var badge = Ui("NewBadge", go.transform, typeof(NewItemBadge)).GetComponent<NewItemBadge>();
            Set(badge, "inventory", WeaponInventory);
            Set(panel, "newItemBadge", badge);
            AddSellAllButton(StarterRarity);

            var card = EngineLoop.CreatePrefab("WeaponCard");
            card.AddComponent<RectTransform>();
            var representation = card.AddComponent<InventoryWeaponRepresentation>();
            representation.MyButton = card.AddComponent<Button>();
            representation.MyButton.onClick.AddListener(representation.TryToSelect);
            representation.bubbleAnchorPoint = card.transform;
            Hoverable(representation);
            Set(representation, "imageField", Ui<Image>("Icon", card.transform));
            Set(representation, "brokenBadge", Ui("Broken", card.transform));
            Set(representation, "newIcon", Ui("New", card.transform));
            Set(panel, "itemPrefab", representation);
            go.SetActive(true);
        }

        /// <summary>The weapon panel's sell-all button for weapons of this rarity.</summary>
        static void AddSellAllButton(Rarity rarity)
        {
            var panel = weaponPanel;
            var go = Ui("SellAll " + rarity.name, panel.transform);
            go.SetActive(false);
            var sell = go.AddComponent<SellAllWeaponsButton>();
            Set(sell, "targetRarity", rarity);
            Set(sell, "weaponInventory", WeaponInventory);
            Set(sell, "colorable", go.AddComponent<Image>());
            Set(sell, "coinImage", Ui<Image>("Coin", go.transform));
            Set(sell, "inventoryPanel", panel);
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(sell.HandleSell);
            Set(panel, "sellAllButtons", new[] { button });
            go.SetActive(true);
        }

        /// <summary>The survivors' panel: a portrait (prefab) per survivor, with its weapon.</summary>
        static void AddCharacterPanel(Transform canvas)
        {
            var go = Ui("CharacterPanel", canvas);
            go.SetActive(false);
            var panel = go.AddComponent<CharacterPanel>();
            Set(panel, "tweenSetting", panelTween);
            Set(panel, "layoutElement", go.AddComponent<LayoutElement>());
            Set(panel, "background", go.AddComponent<Image>());
            Set(panel, "content", go.transform);
            Set(panel, "leaderBackground", Ui("LeaderBackground", go.transform));
            Set(panel, "leaderFollowObject", Ui("LeaderFollow", go.transform));

            var prefab = EngineLoop.CreatePrefab("CharacterPortrait");
            prefab.AddComponent<RectTransform>();
            var portrait = prefab.AddComponent<CharacterPortrait>();
            portrait.MyButton = prefab.AddComponent<Button>();
            portrait.MyButton.onClick.AddListener(portrait.TryToSelect);
            portrait.bubbleAnchorPoint = Ui("BubbleAnchor", prefab.transform).transform;
            Hoverable(portrait);
            foreach (var image in new[] { "characterField", "characterExpBar", "HealthImageField", "characterLevelBadge", "weaponImageField", "weaponBackgroundField", "rarityIconFieldField" })
                Set(portrait, image, Ui<Image>(image, prefab.transform));
            foreach (var part in new[] { "characterExpObject", "DeadOverlay" })
                Set(portrait, part, Ui(part, prefab.transform));
            var zoom = Ui<Button>("gameplayButton", prefab.transform); // on the map: pans the view to the portrait's survivor
            zoom.onClick.AddListener(portrait.ZoomToCharacter);
            Set(portrait, "gameplayButton", zoom.gameObject);
            foreach (var text in new[] { "characterLevelText", "characterOverLevelText" })
                Set(portrait, text, Ui<TextMeshProUGUI>(text, prefab.transform));
            Set(portrait, "characterBubblePivot", Ui("CharacterPivot", prefab.transform).transform);
            Set(portrait, "weaponBubblePivot", Ui("WeaponPivot", prefab.transform).transform);
            Set(portrait, "weaponCanvasGroup", Ui<CanvasGroup>("Weapon", prefab.transform));
            Set(portrait, "weaponInventory", WeaponInventory);
            Set(portrait, "healthThresholdGroup", Set(ScriptableObject.CreateInstance<HealthThresholdGroup>(), "healthColors",
                new[] { new HealthColorThreshhold { percentage = 0f, color = Color.green } }));
            Set(portrait, "badgesList", Set(ScriptableObject.CreateInstance<CharacterBadgesList>(), "badgeSprites",
                new[] { new CharacterBadgesList.BadgeColorSetting { badgeColor = Color.white, textColor = Color.black } }));
            Set(panel, "itemPrefab", portrait);
            go.SetActive(true);
        }
    

        /// <summary>The base's item inventory (the asset the item panels and slot filler share).</summary>
        public static Inventory BaseItemInventory { get; private set; }

        static readonly System.Collections.Generic.Dictionary<string, BaseItemDefinition> sessionItems = new System.Collections.Generic.Dictionary<string, BaseItemDefinition>();

        /// <summary>The base item of this id, made once a session (as the game's assets are loaded once, so the specializations,
        /// the daily mode and the base hold the same ones): its name, its upgraded form if given, and its effect (an object of
        /// the scene that is active while the item is equipped, as the item's GenericEquipEffect switches it).</summary>
        public static BaseItemDefinition BaseItem(string id, BaseItemDefinition upgrade = null)
        {
            if (!sessionItems.TryGetValue(id, out var item))
            {
                sessionItems[id] = item = Set(Set(Set(ScriptableObject.CreateInstance<BaseItemDefinition>(), "id", id), "name", "items/" + id), "guid", id);
                Set(Set(item, "description", "items/" + id + "_description"), "flavourText", "");
            }
            if (upgrade != null) Set(item, "upgrade", upgrade);
            return item;
        }

        /// <summary>The base item parts: the slots (the save's, the first one open in a new run), the slot filler, the slots panel with its
        /// portraits (prefab), the item inventory panel with its cards (prefab), the slot unlocker, the item info bubble, and each item's equip effect.</summary>
        public static Action<Transform> BaseItems(params BaseItemDefinition[] items) => canvas =>
        {
            BaseItemInventory = (Inventory)Get(UnityEngine.Object.FindObjectOfType<MerchantShop>(), "itemsInventory");
            var slots = BaseItemSlots;
            var root = canvas.parent;
            var unlocker = Make("BaseSlotUnlocker", root, typeof(BaseSlotUnlocker)).GetComponent<BaseSlotUnlocker>();
            Set(Set(unlocker, "baseItemSlotManager", slots), "unlockSound", Sound("unlock"));
            Set(Fill(Ui("BaseItemInfoBubble", canvas, typeof(CanvasGroup), typeof(BaseItemInfoBubble)).GetComponent<BaseItemInfoBubble>()), "baseItemSlotManager", slots);

            var slotsPanel = Fill(Ui("BaseSlotsPanel", canvas, typeof(BaseSlotsPanel)).GetComponent<BaseSlotsPanel>());
            Set(Set(slotsPanel, "baseItemInventory", BaseItemInventory), "baseItemSlotManager", slots);
            Set(slotsPanel, "itemPrefab", ItemIcon<BaseSlotPortrait>("BaseSlot"));

            var inventoryPanel = Fill(Ui("BaseItemInventoryPanel", canvas, typeof(BaseItemInventoryPanel)).GetComponent<BaseItemInventoryPanel>());
            Set(Set(inventoryPanel, "inventory", BaseItemInventory), "baseItemSlotManager", slots);
            Set(Set(inventoryPanel, "collums", 2), "maxRows", 3);
            var badge = Ui("NewBadge", inventoryPanel.transform, typeof(NewItemBadge)).GetComponent<NewItemBadge>();
            Set(inventoryPanel, "newItemBadge", Set(badge, "inventory", BaseItemInventory));
            Set(inventoryPanel, "itemPrefab", ItemIcon<BaseItemRepresentation>("BaseItemCard"));

            var filler = Make("BaseSlotFiller", root, typeof(BaseSlotFiller)).GetComponent<BaseSlotFiller>();
            Set(Set(filler, "baseItemInventory", BaseItemInventory), "baseItemSlotManager", slots);
            Set(Set(filler, "startingUnlockedSlots", 0), "itemsToSpawn", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", new ScriptableObject[0]));

            foreach (var item in items)
            {
                var effect = Make("Effect " + item.Id, root);
                effect.SetActive(false);
                var equip = Make("Equip " + item.Id, root, typeof(GenericEquipEffect)).GetComponent<GenericEquipEffect>();
                Set(equip, "equipableHolder", item);
                var on = new UnityEngine.Events.UnityEvent();
                on.AddListener(() => effect.SetActive(true));
                var off = new UnityEngine.Events.UnityEvent();
                off.AddListener(() => effect.SetActive(false));
                Set(Set(equip, "actionWhenEquipped", on), "actionWhenUnequipped", off);
            }
        };

        /// <summary>An item icon prefab: its parts, its button selecting it.</summary>
        static T ItemIcon<T>(string name) where T : AbstractSelectableIcon
        {
            var prefab = EngineLoop.CreatePrefab(name);
            prefab.AddComponent<RectTransform>();
            var icon = prefab.AddComponent<T>();
            icon.MyButton = prefab.AddComponent<Button>();
            Fill(icon);
            icon.MyButton.onClick.AddListener(icon.TryToSelect);
            return Hoverable(icon);
        }

        /// <summary>The icon highlights while pointed at or selected (by a pad's navigation), as its prefab's events do.</summary>
        static T Hoverable<T>(T icon) where T : AbstractSelectableIcon
        {
            Set(icon.gameObject.AddComponent<SelectableIconEvents>(), "selectableIcon", icon);
            return icon;
        }
    
        /// <summary>The base's power inventory (the asset the power panels and the dice share).</summary>
        public static Inventory PowerInventory { get; private set; }

        /// <summary>The special power parts: slots (each with its energy and refiller), the slot manager and unlocker, the
        /// slots panel with its portraits (their energy shown on the map) and ready overlays (prefabs), the power inventory
        /// panel with its cards (prefab), the power info bubble, each power's usable on the map (AddPowerUsable), and the
        /// dice that takes the day's power (chosen among these powers) when the truck leaves.</summary>
        public static Action<Transform> PowerSlots(int slotCount, SpecialPowerDefinition dice, params SpecialPowerDefinition[] powersOfTheDay) => canvas =>
        {
            PowerInventory = (Inventory)Get(UnityEngine.Object.FindObjectOfType<MerchantShop>(), "powersInventory");
            var root = canvas.parent;
            var slots = Make("PowerSlots", root).transform;
            for (int i = 0; i < slotCount; i++) PowerSlot("PowerSlot" + (i + 1), slots);
            // The scene's slot manager finds these slots as it would have on waking with them.
            var manager = Set(UnityEngine.Object.FindObjectOfType<SpecialPowerSlotManager>(), "_slots", null);
            Set(Make("SpecialSlotUnlocker", root, typeof(SpecialSlotUnlocker)).GetComponent<SpecialSlotUnlocker>(), "unlockSound", Sound("unlock"));
            Fill(Ui("SpecialPowerInfoBubble", canvas, typeof(CanvasGroup), typeof(SpecialPowerInfoBubble)).GetComponent<SpecialPowerInfoBubble>());

            var panel = Fill(Ui("SpecialPowerSlotsPanel", canvas, typeof(LayoutElement), typeof(SpecialPowerSlotsPanel)).GetComponent<SpecialPowerSlotsPanel>());
            Set(panel, "layoutElement", panel.GetComponent<LayoutElement>());
            var portrait = ItemIcon<SpecialPowerPortrait>("PowerSlotPortrait");
            var toggle = Fill(portrait.gameObject.AddComponent<ToggleInstanceForUsable>());
            Set(toggle, "toggle", portrait.gameObject.AddComponent<Toggle>());
            Set(Ui("Glyph", portrait.transform, typeof(SpecialPowerGlyph)).GetComponent<SpecialPowerGlyph>(), "mainGlyph", Fill(Ui<GlyphDisplay>("MainGlyph", portrait.transform)));
            var refreshes = Ui<SpecialPowerRefreshCountDisplay>("Refreshes", portrait.transform); // its count shown while one is left
            var count = Ui("Count", refreshes.transform);
            Set(Set(refreshes, "textObject", count), "textField", Ui<TextMeshProUGUI>("Text", count.transform));
            // The slot's energy on the map: its amount and its bar (the portrait's gameplay view).
            var gameplay = Get<GameObject>(portrait, "gameplayObject").transform;
            var energyBar = Ui<Image>("EnergyBar", gameplay);
            energyBar.type = Image.Type.Filled;
            Set(Set(portrait.gameObject.AddComponent<EnergyRepresentation>(), "amountText", Ui<Text>("Energy", gameplay)), "fill", energyBar);
            Set(panel, "itemPrefab", portrait);
            var overlay = EngineLoop.CreatePrefab("PowerReady");
            overlay.AddComponent<RectTransform>();
            Set(panel, "overlayPrefab", Fill(overlay.AddComponent<SpecialPowerReadyFeedback>()));

            var inventoryPanel = Fill(Ui("SpecialPowerInventoryPanel", canvas, typeof(SpecialPowerInventoryPanel)).GetComponent<SpecialPowerInventoryPanel>());
            Set(Set(Set(inventoryPanel, "inventory", PowerInventory), "collums", 2), "maxRows", 3);
            Set(inventoryPanel, "newItemBadge", Set(Ui("NewBadge", inventoryPanel.transform, typeof(NewItemBadge)).GetComponent<NewItemBadge>(), "inventory", PowerInventory));
            Set(inventoryPanel, "itemPrefab", ItemIcon<SpecialPowerRepresentation>("PowerCard"));

            // Each power's usable on the map, its effect joined, used for its slot's energy.
            foreach (var power in powersOfTheDay) AddPowerUsable(power);

            var diceLogic = Make("Dice", root, typeof(DicePowerLogic)).GetComponent<DicePowerLogic>();
            Set(Set(diceLogic, "slotManager", manager), "dicePowerDefinition", dice);
            Set(Set(diceLogic, "playerInventory", PowerInventory), "effectDelay", 0.5f);
            Set(diceLogic, "equippablesToChoseFrom", Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", (ScriptableObject[])powersOfTheDay));
        };
    }
}
