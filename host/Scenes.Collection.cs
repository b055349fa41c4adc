// Collection pieces (progress kept between runs): the prestige ("year") panel, the encyclopedia with its skins and
// skin-code entry, and the day-by-day summary of a run. The lead calls them from the builders of the scenes that
// hold them; tests add them to a loaded scene.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prestige panel of the base: its manager (first year costs basePrice parts; a year paid is saved with
        /// the run), the year button that shows the panel, its cost text, upgrade button and close, the year text, and the transition
        /// to the new year (its text, then the "Game" scene reloaded behind the loading screen).</summary>
        public static PrestigeManager AddPrestige(Transform parent, long basePrice)
        {
            // Every piece of the panel is added under this holder while it is inactive, so no
            // Awake or OnEnable runs until the holder is switched on at the end, after all their
            // fields are set.
            var holder = Make("Prestige", parent);
            holder.SetActive(false);
            var transition = Make("Year Transition", holder.transform, typeof(Animator), typeof(PrestigeTransition)).GetComponent<PrestigeTransition>();
            // The transition's text is a legacy UI Text, not a TextMeshPro field like the other
            // panels.
            Set(transition, "text", Make("Text", transition.transform, typeof(Text)).GetComponent<Text>());
            var sound = ScriptableObject.CreateInstance<VariableSound>();
            // The clip is 44100 samples at 44100 Hz and one channel, so it lasts one second; no
            // sample data is written into it here.
            Set(transition, "transitionSound", Set(sound, "sourceClips", new[] { AudioClip.Create("new year", 44100, 1, 44100, false) }));
            // The panel object carries its own Animator, which is then handed to the panel's
            // animator field.
            var panel = FadedBy(Make("Panel", holder.transform, typeof(Animator), typeof(CanvasGroup), typeof(PrestigePanel)), "YearPanelState").GetComponent<PrestigePanel>();
            Set(panel, "animator", panel.GetComponent<Animator>());
            Set(panel, "costText", Make("Cost", panel.transform, typeof(Text)).GetComponent<Text>());
            Set(panel, "upgradeButton", Make("Upgrade", panel.transform, typeof(Button)).GetComponent<Button>());
            // Close and the year button reach the same method, with false to hide the panel and
            // true to show it.
            Make("Close", panel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => panel.ShowPrestigePanel(false));
            // The year readout has its Text on the same object, and that Text is wired into the
            // PrestigeLevelTextUI's text field.
            var year = Make("Year", holder.transform, typeof(Text), typeof(PrestigeLevelTextUI));
            Set(year.GetComponent<PrestigeLevelTextUI>(), "text", year.GetComponent<Text>());
            Make("Year Button", holder.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => panel.ShowPrestigePanel(true));
            AddPrestigeReadouts(holder.transform); // J46, J05: the year's price, shake and counter; hidden on a daily run
            // After the transition and the readouts, which take the year loaded at start as their first year.
            var manager = Set(Make("Manager", holder.transform, typeof(PrestigeManager)).GetComponent<PrestigeManager>(), "basePartPriceForPrestige", basePrice);
            // The manager saves through the save manager of the scene's RAGameManager, read from
            // that object's saveGameManager field, so a paid year is kept with the run.
            Set(manager, "saveGameManager", Get(Object.FindObjectOfType<RAGameManager>(), "saveGameManager"));
            AddPrestigeBadge(holder.transform); // J46: the year's badge, which shows the year loaded once the manager has set it
            // Only now do the transition, panel, readouts, manager and badge wake, all with their
            // fields already wired.
            holder.SetActive(true);
            return manager;
        }

        /// <summary>The encyclopedia's unlock states and the skins' unlocks and start skin, as the save holds them.</summary>
        public static EncyclopediaPersistency EncyclopediaStates { get; private set; }
        /// <summary>
        /// Set only by AddEncyclopedia, and each call replaces both properties; AddZombieEntries
        /// reads EncyclopediaStates, so it must run after AddEncyclopedia or it wires a null
        /// persistency.
        /// </summary>
        public static CharacterSkinUnlockPersistency SkinUnlocks { get; private set; }

        /// <summary>The encyclopedia book (page spreads of one icon per page) with two categories: the skins
        /// ("survivor"; "ranger", choosable as start skin; "ghost", shown only once its code "BRAINS" was entered)
        /// and the zombies ("walker"); the open and close buttons, its info bubble and the skin-code entry panel.</summary>
        public static EncyclopediaPanel AddEncyclopedia(Transform canvas)
        {
            // Buttons, toggles and the input field need an EventSystem to receive clicks, so one
            // is made only when the scene has none.
            if (Object.FindObjectOfType<EventSystem>() == null) Make("EventSystem", null, typeof(EventSystem));
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.1f;
            var persistency = ScriptableObject.CreateInstance<EncyclopediaPersistency>();
            // A SaveGameManager of the encyclopedia's own, separate from the RAGameManager's,
            // persists the two sub-persisters listed below.
            var save = ScriptableObject.CreateInstance<SaveGameManager>();
            // The skin unlocks get both the encyclopedia states and this save manager, and the
            // same two objects are handed to the bubble, icons and code entry below.
            var skinUnlocks = Set(Set(ScriptableObject.CreateInstance<CharacterSkinUnlockPersistency>(), "encyclopediaPersistency", persistency), "saveGameManager", save);
            Set(save, "subPersisterProviders", new ScriptableObject[] { persistency, skinUnlocks });
            EncyclopediaStates = persistency;
            SkinUnlocks = skinUnlocks;

            // Only "ghost" is given an unlock code, and only "ranger" is selectable for start.
            var skins = Set(ScriptableObject.CreateInstance<AvailableCharacterSkins>(), "objects",
                new ScriptableObject[] { Skin("survivor", "", false), Skin("ranger", "", true), Skin("ghost", "BRAINS", false) });
            // The page shows this filtered view, while the code entry gets the unfiltered skins,
            // so it can find "ghost" before its code has been entered.
            var shownSkins = Set(Set(ScriptableObject.CreateInstance<CharacterSkinCodeUnlockedFilter>(), "input", skins), "charSkinUnlockPersistency", skinUnlocks);
            var walker = Set(Set(ScriptableObject.CreateInstance<ZombieType>(), "id", "walker"), "nameKey", "zombies/walker");
            var zombies = Set(ScriptableObject.CreateInstance<ZombieTypeList>(), "objects", new ScriptableObject[] { walker });
            // Tabs follow list order: skins, zombies, achievements, then the run's categories
            // appended after them.
            var categories = new System.Collections.Generic.List<EncyclopediaCategory> { Category("encyclopedia/skins", shownSkins), Category("encyclopedia/zombies", zombies),
                Category("encyclopedia/achievements", Set(ScriptableObject.CreateInstance<AchievementList>(), "objects", AchievementEntries())) };
            categories.AddRange(RunEntryCategories()); // J44: the weapons, items, powers and survivors a run meets

            // The info bubble beside the highlighted icon.
            var holder = Ui("Encyclopedia Holder", canvas);
            holder.SetActive(false);
            var bubble = Ui("Info Bubble", holder.transform, typeof(CanvasGroup), typeof(EncyclopediaInfoBubble)).GetComponent<EncyclopediaInfoBubble>();
            Set(Set(Set(bubble, "tweenSetting", tween), "skinPersistency", skinUnlocks), "persistency", persistency);
            // Each string is both the child's name and the bubble's field name, so it must match
            // the field's spelling and case exactly.
            foreach (var name in new[] { "TitleField", "DescriptionField", "upgradeTextField", "flavourTextField", "itemTypeField", "unlockableText" })
                Set(bubble, name, Ui(name, bubble.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            // These fields take plain GameObjects, not text components.
            foreach (var name in new[] { "bossZombieText", "legendaryText", "statBarsGroup", "itemTypeObject", "skinToggleHint" })
                Set(bubble, name, Ui(name, bubble.transform));

            // The book.
            var book = Ui("Encyclopedia", holder.transform, typeof(CanvasGroup), typeof(Animator));
            var panel = book.AddComponent<EncyclopediaPanel>();
            // The book and the bubble share one tween, with 0.1 s to expand and to shrink.
            Set(Set(Set(panel, "tweenSetting", tween), "canvasGroup", book.GetComponent<CanvasGroup>()), "animator", book.GetComponent<Animator>());
            Set(Set(Set(panel, "persistency", persistency), "saveGameManager", save), "categories", categories);
            // The mapping list is given an empty array.
            Set(panel, "achievementUnlockMappingList", Set(ScriptableObject.CreateInstance<AchievementUnlockMappingList>(), "mappings", new AchievementUnlockMapping[0]));
            Set(panel, "content", Ui("Content", book.transform).transform);
            foreach (var name in new[] { "TitleField", "unlockedAmountField" })
                Set(panel, name, Ui(name, book.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            // Index 0 to 3 follows pageFields: the current left and right pages go to grids, the
            // old left and right pages to oldGrids.
            var pages = new GridLayoutGroup[4];
            string[] pageFields = { "leftPage", "rightPage", "oldLeftPage", "oldRightPage" };
            for (int i = 0; i < 4; i++)
            {
                pages[i] = Ui(pageFields[i], book.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
                Set(panel, pageFields[i], pages[i].transform);
            }
            Set(Set(panel, "grids", new[] { pages[0], pages[1] }), "oldGrids", new[] { pages[2], pages[3] });
            // One Rarity instance serves as both the boss zombie rarity and the legendary rarity.
            var boss = ScriptableObject.CreateInstance<Rarity>();
            Set(Set(panel, "allzombiesList", zombies), "bossZombieRarity", boss);
            // The weapons list handed to the panel is empty.
            Set(Set(panel, "allWeaponsList", Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", new ScriptableObject[0])), "legendaryRarity", boss);
            var subPages = Ui("SubPages", book.transform);
            Set(Set(panel, "subPageNavigationContainer", subPages), "subPageText", Ui("Page", subPages.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            // Next and Previous are stored on the panel and also wired to its sub-page methods.
            var next = Ui("Next", subPages.transform, typeof(Button));
            var previous = Ui("Previous", subPages.transform, typeof(Button));
            Set(Set(panel, "nextButton", next), "previousButton", previous);
            next.GetComponent<Button>().onClick.AddListener(panel.NextSubPage);
            previous.GetComponent<Button>().onClick.AddListener(panel.PreviousSubPage);
            // Icons share the encyclopedia's persistency and skin unlocks.
            Set(panel, "itemPrefab", EncyclopediaIconPrefab(persistency, skinUnlocks));
            Set(panel, "AddSkinCodePrefab", AddSkinCodePrefab());

            // The category tabs.
            var tabs = Ui("Tabs", book.transform, typeof(ToggleGroup), typeof(EncyclopediaTabGenerator)).GetComponent<EncyclopediaTabGenerator>();
            // The tab template has no parent and stays inactive while its components are added and
            // wired, then becomes the generator's prefab.
            var tab = Ui("Tab", null);
            tab.SetActive(false);
            foreach (var type in new[] { typeof(Toggle), typeof(EncyclopediaCategoryTab), typeof(NewEncyclopediaEntryBubble) }) tab.AddComponent(type);
            Set(tab.GetComponent<EncyclopediaCategoryTab>(), "imageField", Ui("Icon", tab.transform, typeof(Image)).GetComponent<Image>());
            Set(Set(tab.GetComponent<NewEncyclopediaEntryBubble>(), "persistency", persistency), "NewEntryBubble", Ui("New", tab.transform));
            // Switching a tab's toggle forwards its new value to the tab's HandleToggle; the
            // generator's ToggleGroup is set on the generator below.
            tab.GetComponent<Toggle>().onValueChanged.AddListener(tab.GetComponent<EncyclopediaCategoryTab>().HandleToggle);
            tab.SetActive(true);
            Set(Set(tabs, "content", Ui("Content", tabs.transform).transform), "toggleGroup", tabs.GetComponent<ToggleGroup>());
            // The generator is given the prefab's EncyclopediaCategoryTab, not the template in the
            // scene.
            Set(tabs, "tabPrefab", EngineLoop.MakePrefab(tab).GetComponent<EncyclopediaCategoryTab>());

            // The skin-code entry.
            var code = Ui("Code Entry", holder.transform, typeof(CanvasGroup), typeof(CodeEntryPanel)).GetComponent<CodeEntryPanel>();
            Set(Set(code, "tweenSetting", tween), "canvasGroup", code.GetComponent<CanvasGroup>());
            Set(code, "background", Ui("Background", code.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            var codePanel = Ui("Panel", code.transform);
            Set(code, "panel", codePanel.transform);
            // Entered codes are checked against the full skin list; the result is stored in the
            // encyclopedia states and the skin unlocks.
            Set(Set(Set(code, "skinLookup", skins), "encyclopediaPersistency", persistency), "characterPersistency", skinUnlocks);
            // Green and red are the colours the panel is given for success and failure.
            Set(Set(code, "successColor", Color.green), "failColor", Color.red);
            Set(code, "contextField", Ui("Context", codePanel.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Set(code, "inputField", Ui("Input", codePanel.transform, typeof(TMP_InputField)).GetComponent<TMP_InputField>());
            Ui("Confirm", codePanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(code.HandleConfirm);
            Ui("Cancel", codePanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(code.HandleCancel);
            // The holder wakes only once the bubble, book, tabs and code entry are all wired.
            holder.SetActive(true);

            // The opening button lives on the canvas, outside the holder, while Close belongs to
            // the book.
            Ui("Encyclopedia Button", canvas, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.OpenPanel);
            Ui("Close", book.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.HandleCancelButton);
            return panel;
        }

        /// <summary>The run's kills unlock their kinds of zombie (no boss entries) in the encyclopedia's states.</summary>
        static void AddZombieEntries()
        {
            var unlock = Make("UnlockZombieEncyclopediaEntry", null, typeof(UnlockZombieEncyclopediaEntry)).GetComponent<UnlockZombieEncyclopediaEntry>();
            // Passing an empty special-entry array means no zombie is treated as a boss entry
            // here.
            Set(Set(unlock, "persistency", EncyclopediaStates), "bossZombies", new UnlockZombieEncyclopediaEntry.SpecialZombieEntry[0]);
        }

        /// <summary>The day-by-day recap of the "Game" scene: the day tracker (watching the scene's base items, powers and
        /// weapons and the game manager's missions), the run's days' store, and the summary panel (one card a day: mission,
        /// parts, survivors, finds) opened by its button.</summary>
        public static DaySummaryPanel AddDaySummary(Transform parent, Inventory weapons)
        {
            // The missions come from the running RAGameManager, and the item and power inventories
            // from the scene's MerchantShop, read through its private fields.
            var missions = RAGameManager.FindInstance().MissionManager;
            var shop = Object.FindObjectOfType<MerchantShop>();
            Inventory items = Get<Inventory>(shop, "itemsInventory"), powers = Get<Inventory>(shop, "powersInventory");
            // The store and the tracker below are given the same three inventories and the same
            // mission manager.
            var tracking = DayTracking;
            Set(Set(Set(tracking, "itemInventory", items), "powerInventory", powers), "weaponInventory", weapons);
            Set(tracking, "missionManager", missions);

            var holder = Ui("Day Summary Holder", parent);
            // The tracker and panel are added while the holder is inactive, so they wake with
            // their fields set.
            holder.SetActive(false);
            var tracker = holder.AddComponent<DayTracker>();
            Set(Set(Set(tracker, "itemInventory", items), "powerInventory", powers), "weaponInventory", weapons);
            // Passing an empty array means no weapon type is ignored.
            Set(Set(Set(tracker, "missionManager", missions), "trackingPersistency", tracking), "weaponsToIgnore", new WeaponTypeSpecification[0]);

            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.1f;
            var go = Ui("Day Summary", holder.transform, typeof(CanvasGroup));
            var panel = go.AddComponent<DaySummaryPanel>();
            // The panel reads its days from the same store the tracker writes to.
            Set(Set(Set(panel, "tweenSetting", tween), "canvasGroup", go.GetComponent<CanvasGroup>()), "persistency", tracking);
            var scroll = Ui("Scroll", go.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
            var content = Ui("Content", scroll.transform);
            // A ScrollRect only moves the RectTransform set as its content, so the content child
            // is assigned here as well as on the panel.
            scroll.content = content.GetComponent<RectTransform>();
            Set(Set(panel, "scrollRect", scroll), "content", content.transform);
            // The day line and the final banner are children of the scrolled content, so they
            // scroll with the cards.
            Set(panel, "dayLine", Ui("Day Line", content.transform));
            var banner = Ui("Final Banner", content.transform);
            // The banner holds both the victory and defeat objects.
            Set(Set(Set(panel, "finalBanner", banner), "victoryText", Ui("Victory", banner.transform)), "defeatText", Ui("Defeat", banner.transform));
            Set(panel, "itemPrefab", DaySummaryPrefab());
            holder.SetActive(true);
            // The button is on the parent, outside the holder.
            Ui("Day Summary Button", parent, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.OpenPanel);
            return panel;
        }

        /// <summary>One day's card: its day, its mission's card, the parts held, the survivors and the things found.</summary>
        static DaySummary DaySummaryPrefab()
        {
            // A parentless template; only the prefab made from it at the end is handed to the
            // panel.
            var go = Ui("Day", null, typeof(CanvasGroup), typeof(Button), typeof(DaySummary));
            var day = go.GetComponent<DaySummary>();
            // MyButton is assigned directly as a field, while the other members are set by name.
            day.MyButton = go.GetComponent<Button>();
            Set(Set(day, "dayObjectCanvas", go.GetComponent<CanvasGroup>()), "dayField", Ui("Day", go.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Set(day, "missionCardContainer", Ui("Mission", go.transform).transform);
            Set(day, "missionCardPrefab", RecapMissionCardPrefab());
            Set(day, "partsField", Ui("Parts", go.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            foreach (var name in new[] { "partsObject", "partsTitleObject", "partsSpacerObject", "survivorTitleObject", "foundItemsTitle", "foundItemsSpacer" })
                Set(day, name, Ui(name, go.transform));
            Set(Set(day, "survivorContainer", Ui("Survivors", go.transform).transform), "foundItemsContainer", Ui("Found", go.transform).transform);

            // The survivor and found-item templates are built the same way and turned into prefabs
            // of their own.
            var survivor = Ui("Survivor", null, typeof(DaySummarySurvivor)).GetComponent<DaySummarySurvivor>();
            foreach (var name in new[] { "characterField", "characterBackground", "characterLevelBadge" })
                Set(survivor, name, Ui(name, survivor.transform, typeof(Image)).GetComponent<Image>());
            foreach (var name in new[] { "levelField", "overLevelField" })
                Set(survivor, name, Ui(name, survivor.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Set(Set(survivor, "deadOverlay", Ui("Dead", survivor.transform)), "newOverlay", Ui("New", survivor.transform));
            Set(survivor, "deadColor", Color.gray);
            // Both overlays start hidden in the survivor prefab.
            foreach (var child in new[] { "Dead", "New" }) survivor.transform.Find(child).gameObject.SetActive(false);
            // Two thresholds are listed from the higher percentage down: green at 0.5 and red at
            // 0.
            Set(survivor, "healthThresholdGroup", Set(ScriptableObject.CreateInstance<HealthThresholdGroup>(), "healthColors",
                new[] { new HealthColorThreshhold { percentage = 0.5f, color = Color.green }, new HealthColorThreshhold { percentage = 0f, color = Color.red } }));
            // The badge list holds a single default setting.
            Set(survivor, "badgesList", Set(ScriptableObject.CreateInstance<CharacterBadgesList>(), "badgeSprites", new[] { new CharacterBadgesList.BadgeColorSetting() }));
            Set(day, "survivorPrefab", EngineLoop.MakePrefab(survivor.gameObject).GetComponent<DaySummarySurvivor>());

            var found = Ui("Found Item", null, typeof(DaySummaryFoundItem)).GetComponent<DaySummaryFoundItem>();
            foreach (var name in new[] { "imageField", "maskField", "weaponRarity" })
                Set(found, name, Ui(name, found.transform, typeof(Image)).GetComponent<Image>());
            Set(day, "foundItemPrefab", EngineLoop.MakePrefab(found.gameObject).GetComponent<DaySummaryFoundItem>());

            var scroll = Ui("Auto Scroll", go.transform, typeof(ScrollRect));
            scroll.GetComponent<ScrollRect>().content = Ui("Content", scroll.transform).GetComponent<RectTransform>();
            // Auto-scrolling is set to speed 10 but disabled in the prefab.
            var autoScroll = Set(scroll.AddComponent<AutoScrollView>(), "scrollSpeed", 10f);
            autoScroll.enabled = false;
            Set(day, "autoScroll", autoScroll);
            return EngineLoop.MakePrefab(go).GetComponent<DaySummary>();
        }

        /// <summary>A mission card as shown in the recap: title, picture, size/loot/threat bars coloured by threat.</summary>
        static MissionCardWithStatBars RecapMissionCardPrefab()
        {
            // A parentless template whose Button is also stored as MyButton.
            var card = Ui("Mission Card", null, typeof(CanvasGroup), typeof(Button), typeof(MissionCardWithStatBars)).GetComponent<MissionCardWithStatBars>();
            card.MyButton = card.GetComponent<Button>();
            Set(card, "canvasGroup", card.GetComponent<CanvasGroup>());
            Set(card, "missionTitleField", Ui("Title", card.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Set(card, "descriptionField", Ui("Description", card.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Set(card, "missionImageField", Ui("Picture", card.transform, typeof(Image)).GetComponent<Image>());
            Set(card, "cardBackground", Ui("Background", card.transform, typeof(Image)).GetComponent<Image>());
            // Five colours run from green to magenta, one for each of the five dots every bar gets
            // below.
            Set(card, "difficultyColors", new[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red, Color.magenta });
            foreach (var name in new[] { "sizeBar", "lootBar", "difficultyBar" })
            {
                var bar = Ui(name, card.transform, typeof(MissionCardStatBar)).GetComponent<MissionCardStatBar>();
                var dots = new Image[5];
                for (int i = 0; i < dots.Length; i++) dots[i] = Ui("Dot", bar.transform, typeof(Image)).GetComponent<Image>();
                // Set returns the bar once its dots are set, and the bar is stored in the card
                // field named after the child.
                Set(card, name, Set(bar, "DotFills", dots));
            }
            return EngineLoop.MakePrefab(card.gameObject).GetComponent<MissionCardWithStatBars>();
        }

        /// <summary>
        /// A skin definition whose Unity object name is also its id, with its code and start choice
        /// set by field name.
        /// </summary>
        static CharacterSkinDefinition Skin(string id, string unlockCode, bool selectableForStart)
        {
            var skin = Set(ScriptableObject.CreateInstance<CharacterSkinDefinition>(), "skinId", id);
            skin.name = id;
            return Set(Set(skin, "unlockCode", unlockCode), "selectableForStart", selectableForStart);
        }

        /// <summary>
        /// Every category lays out one icon per page at 64 by 64.
        /// </summary>
        static GenericEncyclopediaCategory Category(string name, AbstractScriptableObjectList contents)
        {
            var category = Set(Set(ScriptableObject.CreateInstance<GenericEncyclopediaCategory>(), "categoryName", name), "contents", contents);
            category.GridSize = new Vector2Int(1, 1);
            category.IconSize = new Vector2(64, 64);
            return category;
        }

        /// <summary>An encyclopedia page icon: its button selects it, pointer or controller selection highlights it.</summary>
        static EncyclopediaIcon EncyclopediaIconPrefab(EncyclopediaPersistency persistency, CharacterSkinUnlockPersistency skinUnlocks)
        {
            // A parentless template; the SelectableIconEvents on it is pointed at the icon.
            var go = Ui("Encyclopedia Icon", null, typeof(Button), typeof(EncyclopediaIcon), typeof(SelectableIconEvents));
            var icon = go.GetComponent<EncyclopediaIcon>();
            icon.MyButton = go.GetComponent<Button>();
            icon.bubbleAnchorPoint = Ui("Anchor", go.transform).transform;
            Set(Set(icon, "persistency", persistency), "skinPersistency", skinUnlocks);
            Set(icon, "iconField", Ui("Icon", go.transform, typeof(Image)).GetComponent<Image>());
            Set(icon, "unlockableImageField", Ui("UnlockableImage", go.transform, typeof(Image)).GetComponent<Image>());
            foreach (var name in new[] { "LegendaryBorder", "LegendaryBackground", "HighLightObject", "NewEntryBubble", "lockedOverlay", "lockedBackground", "unlockableObject", "selectedSkinObject" })
                Set(icon, name, Ui(name, go.transform));
            Set(go.GetComponent<SelectableIconEvents>(), "selectableIcon", icon);
            // Clicking the icon calls TryToSelect.
            icon.MyButton.onClick.AddListener(icon.TryToSelect);
            return EngineLoop.MakePrefab(go).GetComponent<EncyclopediaIcon>();
        }

        /// <summary>The page slot after the last skin: opens the skin-code entry.</summary>
        static GameObject AddSkinCodePrefab()
        {
            // The same pattern as the icon: its own button, a bubble anchor, a highlight object,
            // and click calling TryToSelect.
            var go = Ui("Add Skin Code", null, typeof(Button), typeof(AddSkinCodeButton), typeof(SelectableIconEvents));
            var button = go.GetComponent<AddSkinCodeButton>();
            button.MyButton = go.GetComponent<Button>();
            button.bubbleAnchorPoint = Ui("Anchor", go.transform).transform;
            Set(button, "HighLightObject", Ui("Highlight", go.transform));
            Set(go.GetComponent<SelectableIconEvents>(), "selectableIcon", button);
            button.MyButton.onClick.AddListener(button.TryToSelect);
            // Unlike the other builders, this one returns the prefab's GameObject, not a component
            // on it.
            return EngineLoop.MakePrefab(go);
        }
    }
}
