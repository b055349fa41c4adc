// Platform parts: the menu's ads, shop, TV and Twitch settings (the lead calls AddPlatformPanels from BuildMainMenu); the
// Game scene's TV, rate-us prompt (the game's RatingPopupManager and TimePlayedManager, the rate-us plug-in's window
// buttons) and Twitch chat.
using System;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static void AddPlatformPanels(Transform canvas)
        {
            Make("TimePlayed", null, typeof(TimePlayedManager));
            AddAdsAndShop(canvas);
            AddTwitchSettings(canvas);
        }

        /// <summary>
        /// The Twitch settings: the integration toggle (it shows the options), user name, key, mission voting toggle,
        /// viewers' names for new survivors, voting time, and the credential check button. The chat client logs in with the user name and key set here.
        /// </summary>
        static void AddTwitchSettings(Transform canvas)
        {
            TwitchIRC.DefaultNickName = () => TwitchUserNameSetting.UserId;
            TwitchIRC.DefaultOAuth = () => TwitchKeySetting.Key;
            // The chatters list the viewers' names come from: this machine's stand-in of the Twitch chat, as the chat server.
            ViewerNamePuller.ChattersUrl = Environment.GetEnvironmentVariable("TWITCH_CHATTERS_URL") ?? "http://127.0.0.1:6680/group/user/{0}/chatters";
            var twitch = Make("Twitch", canvas);
            var options = Make("Options", twitch.transform, typeof(CanvasGroup));
            var use = Make("Use", twitch.transform, typeof(Toggle));
            use.SetActive(false);
            Set(use.AddComponent<TwitchSetting>(), "extraCanvas", options.GetComponent<CanvasGroup>());
            use.SetActive(true);
            var user = Make("UserName", options.transform, typeof(TMPro.TMP_InputField), typeof(TwitchUserNameSetting));
            var key = Make("Key", options.transform, typeof(TMPro.TMP_InputField), typeof(TwitchKeySetting));
            Make("MissionVoting", options.transform, typeof(Toggle), typeof(TwitchUseMissionVotingSetting));
            Make("ViewerNames", options.transform, typeof(Toggle), typeof(TwitchUseViewerNamesSetting));
            Make("VotingTime", options.transform, typeof(TMPro.TMP_InputField), typeof(TwitchVotingTimeSetting));
            var check = Make("Check", options.transform, typeof(Button), typeof(Image), typeof(TwitchCredentialChecker));
            var label = Make("Label", check.transform, typeof(TMPro.TextMeshProUGUI));
            var checker = check.GetComponent<TwitchCredentialChecker>();
            Set(checker, "baseColor", Color.white);
            Set(checker, "successColor", Color.green);
            Set(checker, "failColor", Color.red);
            Set(checker, "imageField", check.GetComponent<Image>());
            Set(checker, "textField", label.GetComponent<TMPro.TextMeshProUGUI>());
            Set(checker, "userNameEntry", user.GetComponent<TMPro.TMP_InputField>());
            Set(checker, "keyEntry", key.GetComponent<TMPro.TMP_InputField>());
            check.GetComponent<Button>().onClick.AddListener(checker.StartChecking);
        }

        /// <summary>
        /// The Game scene's Twitch part: the chat client, the command parser, the voting manager and the mission vote
        /// over the mission selection panel.
        /// </summary>
        public static void AddTwitchVoting(Transform canvas)
        {
            var twitch = Make("TwitchChat", null, typeof(TwitchIRC), typeof(VotingManager), typeof(CommandParser));
            var irc = twitch.GetComponent<TwitchIRC>();
            Set(twitch.GetComponent<VotingManager>(), "irc", irc);
            Set(twitch.GetComponent<CommandParser>(), "irc", irc);
            var existing = UnityEngine.Object.FindObjectOfType<MissionsPanel>(true); // the scene's mission selection panel
            if (existing != null)
            {
                Set(Make("MissionVoting", twitch.transform, typeof(MissionVotingEvent)).GetComponent<MissionVotingEvent>(), "missionsPanel", existing);
                return;
            }
            var panel = Make("Missions", canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(HorizontalLayoutGroup));
            panel.SetActive(false);
            panel.AddComponent<MissionsPanel>();
            Set(panel.GetComponent<MissionsPanel>(), "canvasGroup", panel.GetComponent<CanvasGroup>());
            Set(panel.GetComponent<MissionsPanel>(), "layout", panel.GetComponent<HorizontalLayoutGroup>());
            Set(panel.GetComponent<MissionsPanel>(), "content", panel.transform);
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.25f;
            Set(panel.GetComponent<MissionsPanel>(), "tweenSetting", tween);
            var pointer = Make("Pointer", canvas, typeof(CanvasGroup), typeof(MissionPointer));
            Set(pointer.GetComponent<MissionPointer>(), "canvasGroup", pointer.GetComponent<CanvasGroup>());
            Set(pointer.GetComponent<MissionPointer>(), "hiddenPosition", pointer.transform);
            Set(panel.GetComponent<MissionsPanel>(), "pointer", pointer.GetComponent<MissionPointer>());
            panel.SetActive(true);
            Set(Make("MissionVoting", twitch.transform, typeof(MissionVotingEvent)).GetComponent<MissionVotingEvent>(), "missionsPanel", panel.GetComponent<MissionsPanel>());
        }

        /// <summary>The ad networks (Chartboost and AdMob through the game's AdController, which keeps the first across scenes),
        /// the interstitial pacing and the TV watcher that pays parts for a rewarded video; made when the session has none.</summary>
        static void AddAds()
        {
            if (UnityEngine.Object.FindObjectOfType<ZENRIVAN.Ads.AdController>() != null) return;
            var ads = Make("Ads", null, typeof(ZENRIVAN.Ads.AdController), typeof(ZENRIVAN.Ads.ManagedInterstitialAdController),
                typeof(TVWatcher), typeof(PartsAndScrapTvWatcher));
            var chartboost = ScriptableObject.CreateInstance<ZENRIVAN.Ads.AdPlatforms.ChartboostPlatform>();
            var admob = ScriptableObject.CreateInstance<ZENRIVAN.Ads.AdPlatforms.AdMobAdPlatform>();
            chartboost.Priority = admob.Priority = 1;
            Set(admob, "testDevices", new string[0]);
            Set(ads.GetComponent<ZENRIVAN.Ads.AdController>(), "adPlatforms", new ZENRIVAN.Ads.AdPlatforms.AbstractAdPlatform[] { chartboost, admob });
            Set(ads.GetComponent<PartsAndScrapTvWatcher>(), "tvWatcher", ads.GetComponent<TVWatcher>());
        }

        /// <summary>
        /// The ads, the in-app shop (a part pack whose button asks the store; the shop's loading sign shows until the store
        /// answers) and the menu's TV button.
        /// </summary>
        static void AddAdsAndShop(Transform canvas)
        {
            AddAds();
            var shop = Make("Shop", canvas, typeof(InAppRewarder), typeof(ScrollRect));
            shop.SetActive(false);
            var rewarder = shop.GetComponent<InAppRewarder>();
            var ui = Set(Set(shop.AddComponent<ShopUI>(), "rewarder", rewarder), "scrollRect", shop.GetComponent<ScrollRect>());
            Set(ui, "loading", Make("Loading", shop.transform));
            var buy = Make("parts_tier_1", rewarder.transform, typeof(Button)).AddComponent<IAPButton>();
            buy.productId = "parts_tier_1";
            buy.GetComponent<Button>().onClick.AddListener(ui.ShowLoading);
            buy.onPurchaseComplete.AddListener(_ => rewarder.GivePartTier(1));
            buy.onPurchaseFailed.AddListener(rewarder.PurchaseFailed);
            Make("Close", shop.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.CloseShop);
            shop.SetActive(true);
            Make("Open Shop", canvas, typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.OpenShop);

            // The TV that pays parts for a rewarded video once every five minutes.
            var tv = TvButton<TimeBasedWatcherButton>(canvas, "Tv");
            Set(tv, "coolDownTime", Make("Cooldown", tv.transform, typeof(Text)).GetComponent<Text>());
            Set(tv, "timeSpan", Set(ScriptableObject.CreateInstance<ScriptableDuration>(), "durationInSeconds", 300L));
            Set(tv, "additionalObjectsToActivateWhenAvailable", new GameObject[0]);
            tv.gameObject.SetActive(true);
        }

        /// <summary>A TV watcher button (still inactive, for the caller to finish): its Watch button, the reward's amount and
        /// icons under the part it hides once watched.</summary>
        static T TvButton<T>(Transform parent, string name) where T : AbstractTvWatcherButton
        {
            var tv = Make(name, parent);
            tv.SetActive(false);
            var shown = Make("Shown", tv.transform);
            Make("Watch", shown.transform, typeof(Button));
            var button = Set(tv.AddComponent<T>(), "representationToActivate", shown);
            Set(button, "amountText", Make("Amount", shown.transform, typeof(Text)).GetComponent<Text>());
            Set(button, "partsIcon", Make("Parts", shown.transform, typeof(Image)).GetComponent<Image>());
            return Set(button, "scrapIcon", Make("Scrap", shown.transform, typeof(Image)).GetComponent<Image>());
        }

        /// <summary>The Game scene's platform parts: the TV at the base that pays once a day, and the rate-us prompt.</summary>
        public static void AddGamePlatform(Transform canvas)
        {
            AddAds();
            TvButton<WaveBasedTVWatcherButton>(canvas, "Tv").gameObject.SetActive(true);
            AddRatePrompt(canvas);
            AddHolidayEvents();
        }

        /// <summary>The holidays' event on the map (J55): in a holiday's range, the game's GenericHolidayEvent shows its gift,
        /// which stands a walk into the map from the survivors' spawn once the day's map is made; looted, three packs of 10 parts lie
        /// around it.</summary>
        static void AddHolidayEvents()
        {
            var parts = EngineLoop.CreatePrefab("Gift Parts");
            parts.AddComponent<CircleCollider2D>().radius = 0.2f;
            parts.AddComponent<ScrapItem>().CurrencyAmount = new GameBalance.GameEconomyAmount { Parts = 10 };
            foreach (var holiday in Holidays)
            {
                var place = Make(holiday.name + " Special", null);
                place.SetActive(false);
                var gift = Make("Gift", place.transform, typeof(CircleCollider2D), typeof(SpriteRenderer));
                gift.SetActive(false);
                OnMapMade(spawn =>
                {
                    place.transform.position = spawn.position + spawn.up * 14f; // into the map, 8 units past the truck's stop
                    place.SetActive(true);
                });
                Set(gift.AddComponent<ChristmasGift>(), "possibleContent", new[] { new LootContent { amount = 3, loot = parts } });
                var special = Make(holiday.name + " Event", null).AddComponent<GenericHolidayEvent>();
                Set(special, "holiday", holiday).onHolidayValid = new UnityEngine.Events.UnityEvent();
                special.onHolidayValid.AddListener(() => gift.SetActive(true));
            }
        }

        /// <summary>
        /// The rate-us window, hidden until the plug-in shows it: Rate (store page), Feedback (mail), Close, Later (play time
        /// counted anew) and Never (stop asking), each closing it. The game's RatingPopupManager shows it as a day is won, by its rule: parts
        /// gained with a day event and a crate found that day, or a first bank of 5000 parts.
        /// </summary>
        static void AddRatePrompt(Transform canvas)
        {
            if (UnityEngine.Object.FindObjectOfType<TimePlayedManager>() == null) Make("TimePlayed", null, typeof(TimePlayedManager));
            var window = Make("RateUs", canvas);
            var popup = Make("RatingPopup", null).AddComponent<RatingPopupManager>();
            Set(popup, "lootCrateManager", LootCrates);
            RateButton(window, "Rate", typeof(ButtonRateUs), c => ((ButtonRateUs)c).OnClikedRateUs());
            RateButton(window, "Feedback", typeof(ButtonSendEmail), c => ((ButtonSendEmail)c).OnClikedSendEmail());
            RateButton(window, "Close", typeof(ButtonClose), c => ((ButtonClose)c).OnClickedClose());
            RateButton(window, "Later", typeof(ButtonClose), c => { popup.AskLater(); ((ButtonClose)c).OnClickedClose(); });
            RateButton(window, "Never", typeof(ButtonClose), c => { popup.StopAsking(); ((ButtonClose)c).OnClickedClose(); });
            RateUsManager.Window = window;
            window.SetActive(RateUsManager.RateUsIsVisible());
        }

        static void RateButton(GameObject window, string name, Type handler, Action<Component> click)
        {
            var go = Make(name, window.transform, typeof(Button), handler);
            go.GetComponent<Button>().onClick.AddListener(() => click(go.GetComponent(handler)));
        }
    }
}
