// The "Game" scene's powers: the usable manager and the world mouse clicker, the basic powers' category with an
// airstrike (its energy, refill and panel), the special power slots' energy; the day's objective system, its panel
// and the houses' objective markers; the vending machine with its shop, panel and purchase prompt; the slot machine of
// day events.
using System;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the camera (when the scene has none), the world mouse clicker, the usable manager with its toggle
        /// group, and the basic powers: an airstrike costing 10 of an energy that starts full each day and refills by 1 a
        /// second, shown with its cooldown in the basic powers' panel. Returns the airstrike.</summary>
        public static ClickerUsable AddBasicPowers()
        {
            if (Camera.main == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.GetComponent<Camera>().orthographicSize = 5f;
                camera.transform.position = new Vector3(0f, 0f, -10f);
            }
            if (Object.FindObjectOfType<WorldMouseClicker>() == null) Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            Make("UsableManager", null, typeof(UsableManager));
            var group = Make("UsablesToggleGroup", null, typeof(ToggleGroup), typeof(UsablesToggleGroup));
            group.GetComponent<ToggleGroup>().allowSwitchOff = true;

            var energy = Set(ScriptableObject.CreateInstance<EnergyType>(), "startFull", true);
            energy.name = "BasicEnergy";
            var resetter = Make("BasicEnergyResetter", null);
            resetter.SetActive(false);
            Set(resetter.AddComponent<EnergyResetter>(), "energyType", energy);
            var generator = Set(Set(resetter.AddComponent<EnergyGenerator>(), "energy", energy), "amount", 1);
            generator.Tickrate = 1f;
            resetter.SetActive(true);

            var bomb = EngineLoop.CreatePrefab("Bomb");
            Set(Set(bomb.AddComponent<Explodable>(), "layermask", (LayerMask)1), "defaultDamageType", DamageType.Explosive);
            var launcher = Launcher("AirstrikeLauncher", bomb);

            var category = Make("Basic", null);
            Set(category.AddComponent<UsableCategory>(), "id", "basic");
            var usableObject = Make("Airstrike", category.transform);
            usableObject.SetActive(false);
            var airstrike = usableObject.AddComponent<ClickerUsable>();
            Set(Set(airstrike, "requiredAmountOfTokens", 10), "tokenTypeProvider", energy);
            airstrike.Meta = new UsableMeta { id = "airstrike", name = "Airstrike" };
            var onClick = new Vector3UnityEvent();
            onClick.AddListener(launcher.LaunchAirStrike);
            Set(airstrike, "eventOnMousePosition", onClick);
            usableObject.SetActive(true);

            // The basic powers' panel, open on the map: a portrait a category, its toggle selecting the category's first power,
            // with the power's cooldown (the seconds until its energy is full again).
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var panelObject = Make("BasicPowers", null, typeof(RectTransform));
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<BasicPowersPanel>();
            Set(Set(Set(panel, "categoryIds", new[] { "basic" }), "content", panelObject.transform), "tweenSetting", tween);
            Set(Set(panel, "itemPrefab", BasicPowerPortrait()), "SelectFirstItemOnOpen", false);
            panelObject.SetActive(true);
            return airstrike;
        }

        /// <summary>A basic power's portrait: its toggle (selecting the power), its glyph and its cooldown, a number over a
        /// filling bar.</summary>
        static BasicPowerCategoryPortrait BasicPowerPortrait()
        {
            var prefab = EngineLoop.CreatePrefab("UsableToggle");
            prefab.AddComponent<RectTransform>();
            var portrait = prefab.AddComponent<BasicPowerCategoryPortrait>();
            portrait.toggle = prefab.AddComponent<Toggle>();
            Set(Fill(prefab.AddComponent<ToggleInstanceForUsable>()), "toggle", portrait.toggle);
            Fill(portrait);
            Fill(Ui("Glyph", prefab.transform, typeof(GlyphDisplay), typeof(BasicAbilityGlyph)).GetComponent<GlyphDisplay>());
            var cooldown = Fill(Ui<PowerCooldownRepresentation>("Cooldown", prefab.transform));
            Get<Image>(cooldown, "fill").type = Image.Type.Filled;
            return portrait;
        }

        /// <summary>A special power slot: its energy starts full each day; one refill a day, of the whole slot.</summary>
        static void PowerSlot(string name, Transform parent)
        {
            var energy = Set(ScriptableObject.CreateInstance<EnergyType>(), "startFull", true);
            energy.name = name.Replace("PowerSlot", "SlotEnergy");
            var slot = Make(name, parent);
            slot.SetActive(false);
            Set(slot.AddComponent<SpecialPowerSlotProxy>(), "energyType", energy);
            Set(slot.AddComponent<EnergyResetter>(), "energyType", energy);
            var refiller = Set(slot.AddComponent<EnergyRefiller>(), "RefreshesPerDay", 1);
            refiller.RefillAmountInPercent = 1f;
            slot.SetActive(true);
        }

        /// <summary>The day's objective scope enforcer (it finds the game manager on waking), and the panel under the canvas
        /// that shows the day's objectives of the scene's objective system (each a line and its count) once the truck is on the map.</summary>
        public static void AddDayObjectiveSystem()
        {
            Make("GameObjectiveScopeEnforcer", null, typeof(GameObjectiveScopeEnforcer));
            var panel = Ui<TutorialObjectivePanel>("DayObjectives", GameObject.Find("Canvas").transform);
            var shown = Ui("Panel", panel.transform);
            Set(Set(panel, "parent", shown), "content", Ui("Content", shown.transform).transform);
            Set(panel, "objectivePrefab", Fill(EngineLoop.CreatePrefab("Objective").AddComponent<ObjectiveRepresentation>()));
            Fill(panel);
        }

        /// <summary>The day's objectives on the map: each lootable house that the houses' spawner (AddSurvivorHouses) puts on
        /// the map adds one to the day's objective of looting houses, or to that of rescuing survivors where a survivor waits.</summary>
        public static void AddHouseObjectives()
        {
            ProgressLootableObjective Objective(string id, AbstractProgressLootableDefiner definer) =>
                Set(Set(Set(ScriptableObject.CreateInstance<ProgressLootableObjective>(), "_id", id), "formattedDescriptionKey", "objectives/" + id), "definer", definer);
            var house = Get<GameObject>(Object.FindObjectOfType<LootableHouseSpawner>(), "lootableHousePrefab");
            Set(house.AddComponent<HouseObjectiveMarker>(), "houseObjective", Objective("loot_houses", ScriptableObject.CreateInstance<LootableHouseDefiner>()));
            Set(house.GetComponent<HouseObjectiveMarker>(), "survivorObjective", Objective("rescue_survivors", ScriptableObject.CreateInstance<SurvivorHouseDefiner>()));
        }

        /// <summary>Adds the merchant's shop (its inventories of weapons, powers and items), its panel and the purchase prompt,
        /// the event system and the camera's zoom, and returns the stock definition of a vending machine: one weapon type (a
        /// rifle of two mods, AddWeaponMods), one power and one base item on offer, each of a rarity of base price 100.</summary>
        public static ShopItemsDefinition AddMerchant()
        {
            if (Object.FindObjectOfType<EventSystem>() == null) Make("EventSystem", null, typeof(EventSystem));
            var camera = Camera.main != null ? Camera.main.gameObject : Make("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            if (camera.GetComponent<ProCamera2D>() == null) camera.AddComponent<ProCamera2D>();
            if (camera.GetComponent<ProCamera2DPanAndZoom>() == null) camera.AddComponent<ProCamera2DPanAndZoom>();
            if (Object.FindObjectOfType<ZoomToBase>() == null)
            {
                var zoom = Make("ZoomToBase", null);
                zoom.SetActive(false);
                Set(Set(zoom.AddComponent<ZoomToBase>(), "cam", camera.GetComponent<Camera>()), "camera2D", camera.GetComponent<ProCamera2D>());
                zoom.SetActive(true);
            }

            var rarity = Set(Set(ScriptableObject.CreateInstance<Rarity>(), "basePrice", 100f), "rarityName", "common");
            Inventory weapons = ScriptableObject.CreateInstance<Inventory>(), powers = ScriptableObject.CreateInstance<Inventory>(),
                items = ScriptableObject.CreateInstance<Inventory>();
            var shop = Make("MerchantShop", null);
            shop.SetActive(false);
            var merchant = shop.AddComponent<MerchantShop>();
            Set(Set(Set(merchant, "weaponInventory", weapons), "powersInventory", powers), "itemsInventory", items);
            Set(merchant, "purchaseSound", Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new AudioClip[] { null }));
            shop.SetActive(true);

            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var panelObject = Make("MerchantPanel", null, typeof(RectTransform), typeof(CanvasGroup));
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<MerchantPanel>();
            Set(Set(Set(panel, "canvasGroup", panelObject.GetComponent<CanvasGroup>()), "tweenSetting", tween), "ignoreTimeScale", true);
            Set(panel, "content", Make("Content", panelObject.transform).transform);
            var pointer = Make("Pointer", panelObject.transform, typeof(CanvasGroup));
            Set(Set(pointer.AddComponent<MissionPointer>(), "canvasGroup", pointer.GetComponent<CanvasGroup>()), "hiddenPosition", pointer.transform);
            Set(panel, "pointer", pointer.GetComponent<MissionPointer>());
            var buttonPrefab = EngineLoop.CreatePrefab("MerchantItemButton");
            var itemButton = buttonPrefab.AddComponent<MerchantItemButton>();
            itemButton.MyButton = buttonPrefab.AddComponent<Button>();
            itemButton.MyButton.onClick.AddListener(itemButton.TryToSelect);
            Set(panel, "itemPrefab", WithUi(itemButton));
            AddCloseButton(panel, panelObject.transform); // the machine left: the day goes on
            panelObject.SetActive(true);

            AddPopup(tween);

            var rifle = Weapon("rifle"); // named weapons/rifle
            var weapon = Set(Set(Set(ScriptableObject.CreateInstance<WeaponTypeSpecification>(), "rarity", rarity), "weaponType", rifle), "numOfModifiers", 2);
            weapon.__SetGUID("rifle");
            var power = Set(Power("airdrop"), "rarity", rarity);
            var item = Set(Set(Set(Set(ScriptableObject.CreateInstance<BaseItemDefinition>(), "id", "medkit"), "name", "Medkit"), "rarity", rarity), "guid", "shop_medkit");
            var stock = ScriptableObject.CreateInstance<ShopItemsDefinition>();
            Set(Set(stock, "itemInventory", items), "powerInventory", powers);
            Set(stock, "itemList", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", new ScriptableObject[] { item }));
            Set(stock, "powerList", Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", new ScriptableObject[] { power }));
            Set(stock, "weaponLists", new AbstractScriptableObjectList[] { Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", new ScriptableObject[] { weapon }) });
            return MerchantStock = stock;
        }

        /// <summary>The scene's prompt (Popup) with its Confirm and Cancel buttons and its dimmer, its tweens in real time.</summary>
        static void AddPopup(PanelTweenSetting tween)
        {
            var popupObject = Make("Popup", null);
            popupObject.SetActive(false);
            var popup = popupObject.AddComponent<Popup>();
            Set(Set(popup, "tweenSetting", tween), "ignoreTimeScale", true);
            var confirm = Make("Confirm", popupObject.transform, typeof(Button));
            confirm.GetComponent<Button>().onClick.AddListener(popup.Confirm);
            var cancel = Make("Cancel", popupObject.transform, typeof(Button));
            cancel.GetComponent<Button>().onClick.AddListener(popup.Cancel);
            Set(Set(popup, "confirmButton", confirm), "cancelButton", cancel);
            // Its dimmer is a canvas of its own over the screen: while shown it takes the pointer from what lies under it.
            var dimmer = Make("blackPanel", popupObject.transform, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(CanvasGroup), typeof(Image));
            Set(popup, "blackPanel", dimmer.GetComponent<CanvasGroup>());
            WithUi(popup);
            popupObject.SetActive(true);
        }

        /// <summary>The stock definition of the vending machines of the scene's merchant (AddMerchant).</summary>
        public static ShopItemsDefinition MerchantStock { get; private set; }

        /// <summary>The vending machines: a spawn point in the middle of each tile of the map's tile bank with a road (on the
        /// crossings alone, a small map seldom had one more than 10 units from the truck), and the spawner that, once the map's
        /// houses are placed, puts a vending machine (selling the stock for parts, opened in 3 seconds) on one of the spawn
        /// points far from the truck (spawn chance 1). The scene's houses come first (AddSurvivorHouses).</summary>
        public static VendingMachineSpawner AddVendingMachines(ShopItemsDefinition stock)
        {
            foreach (var tile in MapTiles().Where(t => t.Connections.Any(c => c.connectionType == ConnectionType.Road)))
                Make("VendingMachineSpawnPoint", tile.transform, typeof(VendingMachineSpawnPoint)).transform.localPosition = new Vector3(1.28f, 1.28f, 0f);
            var prefab = EngineLoop.CreatePrefab("VendingMachine");
            prefab.layer = 2; // out of the survivors' sight checks (on the Default layer it hid the zombies beside it from their shots)
            prefab.AddComponent<BoxCollider2D>();
            var vending = Set(prefab.AddComponent<VendingMachine>(), "shopItems", stock);
            Set(Set(vending, "canBuyFood", true), "containedPrefabs", new GameObject[0]);
            vending.TimeNeeded = 3f;
            var spawner = Make("VendingMachineSpawner", null, typeof(VendingMachineSpawner)).GetComponent<VendingMachineSpawner>();
            Set(spawner, "vendingPrefabs", new[] { vending });
            spawner.BaseSpawnChance = 1f;
            return spawner;
        }

        /// <summary>Adds the base's slot machine of day events (a spin costs 50 parts at first), its button and screen; the events on
        /// its reels are the given ones, of weight 1 each.</summary>
        public static ModifierSlotMachine AddSlotMachine(params AbstractGameEvent[] events)
        {
            if (Object.FindObjectOfType<GameEventManager>() == null) Make("GameEventManager", null, typeof(GameEventManager));
            var reels = ScriptableObject.CreateInstance<GameEventProgression>();
            Set(reels, "progressionIndependentEvents", Array.ConvertAll(events, e => new GameEventProgression.WeightedEvent { Event = e, weight = 1 }));
            var machineObject = Make("SlotMachine", null);
            machineObject.SetActive(false);
            var machine = Set(machineObject.AddComponent<ModifierSlotMachine>(), "possibleEvents", reels);
            Set(machine, "slotPrice", new GameBalance.GameEconomyAmount { Parts = 50 });
            machineObject.SetActive(true);
            var button = Make("SlotMachineButton", null, typeof(Button)).GetComponent<Button>();
            button.onClick.AddListener(machine.SelectRandomEvent);
            // Its screen: the spin shows the reels, then the event drawn, and the machine can be played again at its new price.
            var screen = Make("SlotMachineUi", null);
            screen.SetActive(false);
            Make("Reels", screen.transform, typeof(Animator));
            var ui = Set(Set(screen.AddComponent<SlotmachineUi>(), "slotmachineButton", button), "pricesTexts", new[] { Make("Price", screen.transform, typeof(Text)).GetComponent<Text>() });
            Set(Set(Set(ui, "failSound", Sound("slot_fail")), "winSound", Sound("slot_win")), "spinSound", Sound("slot_spin"));
            WithUi(ui);
            screen.SetActive(true);
            return machine;
        }

        /// <summary>Gives each unset UI reference of the component (texts, images, canvas groups, buttons, transforms and
        /// objects) a child of its own, as the prefab's hierarchy holds them.</summary>
        static T WithUi<T>(T component) where T : Component
        {
            for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var kind = field.FieldType;
                    if (field.GetValue(component) is Object set && set != null) continue;
                    if (kind == typeof(GameObject)) field.SetValue(component, Make(field.Name, component.transform));
                    else if (kind == typeof(Transform)) field.SetValue(component, Make(field.Name, component.transform).transform);
                    else if (kind == typeof(TextMeshProUGUI) || kind == typeof(Image) || kind == typeof(Text) || kind == typeof(CanvasGroup) || kind == typeof(Button))
                        field.SetValue(component, Make(field.Name, component.transform, typeof(RectTransform), kind).GetComponent(kind));
                }
            return component;
        }
    }
}
