// The "Game" scene's HUD rules and readouts (jobs J06, J12-J15, J19, J20, J23, J25, J27, J30, J31): the info bubbles (an
// item found, a survivor joined, the threat risen, the basic energy full, a survivor reloading), a survivor's ammo, the
// basic energy's bar with the cost of the power selected, the heal key on a survivor's portrait, and the HUD's visibility
// rules (the day's time, the base's start panel, the pause button under the vending machine's panel, the truck's view
// button, the day's number) with the base's button closing its panels.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the HUD's bubbles, readouts and visibility rules over the scene's HUD canvas and base (built last, once
        /// the game manager, the base's panels, the basic powers and the pause menu are there).</summary>
        static void AddHud(Inventory weapons)
        {
            var canvas = GameObject.Find("Canvas").transform;
            var baseCanvas = GameObject.Find("BaseUI/Canvas").transform;
            AddItemFoundBubble(canvas, weapons);
            Set(Fill(Hidden<NewSurvivorInfoBubble>("NewSurvivorInfoBubble", baseCanvas)), "bubbleStayDuration", 5f).gameObject.SetActive(true);
            AddThreatBubble(baseCanvas);
            AddBasicEnergyBar(canvas);

            // A survivor's portrait: pointed at on the map, the heal key heals the survivor (the single heal).
            var portrait = Get<CharacterPortrait>(Object.FindObjectOfType<CharacterPanel>(), "itemPrefab");
            Set(portrait.gameObject.AddComponent<PortraitHealButton>(), "buttonKey", RewiredButtonKey.UseHeal);

            // The day's time shows on the map only (not in the final wave); the truck's view button while a day runs; the day's number.
            Set(Hidden<TopBarManager>("TopBar", canvas), "GameplayTimer", canvas.Find("GameTime/WaveTime").gameObject).gameObject.SetActive(true);
            canvas.Find("TruckViewButton").gameObject.AddComponent<OnlyShowDuringGameplay>();
            Set(Hidden<WaveNumberDisplay>("DayNumber", canvas), "textMesh", Ui<TextMeshProUGUI>("Number", canvas.Find("DayNumber"))).gameObject.SetActive(true);

            // The base's start panel: hidden on the map, shown once the truck is back at the base (or the team fed, if some starve).
            var start = canvas.Find("Base").gameObject;
            start.SetActive(false);
            var enabler = start.AddComponent<BaseCanvasEnabler>();
            Set(Set(enabler, "mainCanvas", start.AddComponent<CanvasGroup>()), "startButtonsPanel", start.transform.Find("Start").gameObject);
            Set(Set(Set(enabler, "controllerNavigation", Ui("ControllerNavigation", start.transform)), "zoomInSize", 5f), "zoomOutSize", 6f); // the base view's zoom
            start.SetActive(true);

            // The vending machine's panel takes the HUD's pause button away while it is open (it pauses the game itself).
            Object.FindObjectOfType<MerchantPanel>(true).gameObject.AddComponent<DisablePauseButtonWhilePanelOpen>();

            // At the base, one button closes the weapons', base items' and powers' panels.
            var close = Ui("CloseAllButton", baseCanvas, typeof(CanvasGroup), typeof(Button), typeof(CloseAllBasePanelsButton)).GetComponent<CloseAllBasePanelsButton>();
            Set(close, "panelsToClose", new AbstractInventoryPanel[] { Object.FindObjectOfType<WeaponInventoryPanel>(),
                Object.FindObjectOfType<BaseItemInventoryPanel>(), Object.FindObjectOfType<SpecialPowerInventoryPanel>() });
            close.GetComponent<Button>().onClick.AddListener(close.HandlePress);
        }

        /// <summary>A UI object under the parent, inactive, with the component: set its fields, then activate it.</summary>
        static T Hidden<T>(string name, Transform parent) where T : Component
        {
            var go = Ui(name, parent, typeof(CanvasGroup));
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>The bubble of an item the team finds on the map (a weapon, base item or power into the base's inventories) or a
        /// piece of the map, each shown for 3 seconds in turn.</summary>
        static void AddItemFoundBubble(Transform canvas, Inventory weapons)
        {
            var pieces = Set(RunMapPieces(), "revealedPieceRepresentations", new Sprite[4]);
            var bubble = Hidden<ItemFoundInfoBubble>("ItemFoundInfoBubble", canvas);
            Set(Set(bubble, "mapPieceManager", pieces), "inventories", new[] { weapons, BaseItemInventory, PowerInventory });
            Set(Set(Set(bubble, "blueprintColor", Color.cyan), "specialPowerColor", Color.magenta), "mapPieceColor", Color.yellow);
            bubble.gameObject.AddComponent<Button>().onClick.AddListener(bubble.DismissCurrentItem); // a click takes it away
            Set(Fill(bubble), "bubbleStayDuration", 3f).gameObject.SetActive(true);
        }

        /// <summary>The bubble of the threat risen (or fallen): the old and new levels, the base's threat counter refreshed, the
        /// zombie kinds new at it (their icons; a single one's description in a bubble of its own); the game paused until its
        /// button, shown after a second, dismisses it.</summary>
        static void AddThreatBubble(Transform baseCanvas)
        {
            var bubble = Hidden<ZombieStrengthenInfoBubble>("ZombieStrengthenInfoBubble", baseCanvas);
            var go = bubble.gameObject;
            Set(bubble, "animator", go.AddComponent<Animator>());
            Set(Set(bubble, "backgroundFadeDuration", 0.25f), "animationDelay", 0.25f);
            Set(Set(bubble, "clickableDelay", 1f), "continueTextFadeDuration", 0.25f);
            Set(bubble, "threatDisplay", Object.FindObjectOfType<ZombieThreatDisplay>());
            var dismiss = Ui("clickableButton", go.transform, typeof(Button));
            dismiss.GetComponent<Button>().onClick.AddListener(bubble.Dismiss);
            Set(bubble, "clickableButton", dismiss);

            var description = Hidden<NewZombieDescriptionInfoBubble>("NewZombieDescription", go.transform);
            Fill(description).gameObject.SetActive(true);
            var zombies = Ui("NewZombies", go.transform);
            zombies.SetActive(false);
            var notification = zombies.AddComponent<ZombieProgressionNotification>();
            var icon = EngineLoop.CreatePrefab("ZombieIcon");
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            Set(Set(notification, "IconPrefab", icon), "bubble", description);
            Fill(notification).gameObject.SetActive(true);
            Set(Fill(bubble), "zombieNotification", notification).gameObject.SetActive(true);
        }

        /// <summary>The basic energy's bar (its amount, its fill, and behind it the part the basic power selected would use) and
        /// the bubble telling, on the map, that it is full.</summary>
        static void AddBasicEnergyBar(Transform canvas)
        {
            var energy = (EnergyType)GameObject.Find("Basic/Airstrike").GetComponent<Usable>().TokenType;
            var bar = Hidden<EnergyRepresentationWithPrediction>("EnergyBar", canvas);
            Set(Set(bar, "energy", energy), "amountText", Ui<Text>("Energy", bar.transform));
            foreach (var (name, field) in new[] { ("Background", "backgroundFill"), ("Fill", "fill") })
            {
                var image = Ui<Image>(name, bar.transform);
                image.type = Image.Type.Filled;
                Set(bar, field, image);
            }
            bar.gameObject.SetActive(true);
            var full = Hidden<EnergyFullInfoBubble>("EnergyFullInfoBubble", canvas);
            Set(Set(Fill(full), "energy", energy), "bubbleStayDuration", 2f).gameObject.SetActive(true);
            AddSingleHeal(energy);
        }

        /// <summary>The single heal the survivors' portraits use (PortraitHealButton): 50 health to the survivor for 10 of the
        /// basic energy, refused where no hurt survivor stands; no click of its own uses it, and no selection switches it off.</summary>
        static void AddSingleHeal(EnergyType energy)
        {
            var go = Make("SingleHeal", null, typeof(IgnoreUsableGrouping));
            go.SetActive(false);
            var particles = EngineLoop.CreatePrefab("HealParticles").AddComponent<AttachableParticleSystem>();
            var healer = Set(go.AddComponent<SurvivorHealer>(), "healParticles", Set(Set(particles, "lifetime", 1f), "soundOnAttach", Sound("heal")));
            var usable = Set(Set(go.AddComponent<ClickerUsable>(), "requiredAmountOfTokens", 10), "tokenTypeProvider", energy);
            Set(Set(usable, "inputType", ClickerInputType.None), "positionValidatorProvider", healer);
            usable.Meta = new UsableMeta { id = "single_heal", name = "Heal" };
            var onHeal = new Vector3UnityEvent();
            onHeal.AddListener(healer.HealAtPosition);
            Set(usable, "eventOnMousePosition", onHeal);
            go.SetActive(true);
        }

        /// <summary>Adds to the character prefab its ammo (a bar of the clip left, shown for a weapon that shoots) and its
        /// reloading bubble (a bar filling while a reload of half a second or more lasts, shown at least half a second).</summary>
        static void AddSurvivorHud(GameObject prefab)
        {
            var ammo = Ui("Ammo", prefab.transform);
            var clip = Ui<Image>("Fill", ammo.transform);
            clip.type = Image.Type.Filled;
            Set(Set(prefab.AddComponent<AmmoRepresentation>(), "ammo", ammo), "ammoFill", clip);
            var reloading = Ui("ReloadingInfoBubble", prefab.transform, typeof(CanvasGroup), typeof(ReloadingInfoBubble)).GetComponent<ReloadingInfoBubble>();
            Fill(Set(reloading, "tweenSetting", ScriptableObject.CreateInstance<PanelTweenSetting>()));
            Get<Image>(reloading, "fillImage").type = Image.Type.Filled;
            Set(Set(Set(reloading, "minimumReloadTime", 0.5f), "minimumDisplayTime", 0.5f), "closeDelay", 0.2f);
        }
    }
}
