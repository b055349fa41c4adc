// Platform parts of the menu: the rate-us prompt (the game's RatingPopupManager and TimePlayedManager, the rate-us
// plug-in's window buttons). The lead calls AddPlatformPanels from BuildMainMenu.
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
            AddRatePrompt(canvas);
            AddAdsAndShop(canvas);
            AddTwitchSettings(canvas);
        }

        /// <summary>
        /// The Twitch settings: the integration toggle (it shows the options), user name, key, mission voting toggle,
        /// voting time, and the credential check button. The chat client logs in with the user name and key set here.
        /// </summary>
        static void AddTwitchSettings(Transform canvas)
        {
            TwitchIRC.DefaultNickName = () => TwitchUserNameSetting.UserId;
            TwitchIRC.DefaultOAuth = () => TwitchKeySetting.Key;
            var twitch = Make("Twitch", canvas);
            var options = Make("Options", twitch.transform, typeof(CanvasGroup));
            var use = Make("Use", twitch.transform, typeof(Toggle));
            use.SetActive(false);
            Set(use.AddComponent<TwitchSetting>(), "extraCanvas", options.GetComponent<CanvasGroup>());
            use.SetActive(true);
            var user = Make("UserName", options.transform, typeof(TMPro.TMP_InputField), typeof(TwitchUserNameSetting));
            var key = Make("Key", options.transform, typeof(TMPro.TMP_InputField), typeof(TwitchKeySetting));
            Make("MissionVoting", options.transform, typeof(Toggle), typeof(TwitchUseMissionVotingSetting));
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

        /// <summary>
        /// The ad networks (Chartboost and AdMob through the game's AdController), the interstitial pacing, the TV
        /// watcher that pays parts for a rewarded video, and the in-app shop: a part pack whose button asks the store.
        /// </summary>
        static void AddAdsAndShop(Transform canvas)
        {
            var ads = Make("Ads", null, typeof(ZENRIVAN.Ads.AdController), typeof(ZENRIVAN.Ads.ManagedInterstitialAdController),
                typeof(TVWatcher), typeof(PartsAndScrapTvWatcher));
            var chartboost = ScriptableObject.CreateInstance<ZENRIVAN.Ads.AdPlatforms.ChartboostPlatform>();
            var admob = ScriptableObject.CreateInstance<ZENRIVAN.Ads.AdPlatforms.AdMobAdPlatform>();
            chartboost.Priority = admob.Priority = 1;
            Set(admob, "testDevices", new string[0]);
            Set(ads.GetComponent<ZENRIVAN.Ads.AdController>(), "adPlatforms", new ZENRIVAN.Ads.AdPlatforms.AbstractAdPlatform[] { chartboost, admob });
            Set(ads.GetComponent<PartsAndScrapTvWatcher>(), "tvWatcher", ads.GetComponent<TVWatcher>());

            var rewarder = Make("Shop", canvas, typeof(InAppRewarder)).GetComponent<InAppRewarder>();
            var buy = Make("parts_tier_1", rewarder.transform, typeof(Button)).AddComponent<IAPButton>();
            buy.productId = "parts_tier_1";
            buy.onPurchaseComplete.AddListener(_ => rewarder.GivePartTier(1));
            buy.onPurchaseFailed.AddListener(rewarder.PurchaseFailed);
            Make("Tv", canvas, typeof(Button)).GetComponent<Button>().onClick.AddListener(() =>
                ads.GetComponent<PartsAndScrapTvWatcher>().StartWatchTV("menu", null));
        }

        /// <summary>
        /// The rate-us window: Rate (store page), Feedback (mail), Close, Later (play time counted anew) and Never (stop
        /// asking). RatingPopupManager's Start hooks the Game scene's RAGameManager, GameEventManager and
        /// LootCrateManager, which no builder holds yet: it stays disabled here, its buttons work all the same.
        /// </summary>
        static void AddRatePrompt(Transform canvas)
        {
            Make("TimePlayed", null, typeof(TimePlayedManager));
            var window = Make("RateUs", canvas);
            var popup = Make("RatingPopup", window.transform, typeof(RatingPopupManager)).GetComponent<RatingPopupManager>();
            popup.enabled = false;
            RateButton(window, "Rate", typeof(ButtonRateUs), c => ((ButtonRateUs)c).OnClikedRateUs());
            RateButton(window, "Feedback", typeof(ButtonSendEmail), c => ((ButtonSendEmail)c).OnClikedSendEmail());
            RateButton(window, "Close", typeof(ButtonClose), c => ((ButtonClose)c).OnClickedClose());
            RateButton(window, "Later", null, _ => popup.AskLater());
            RateButton(window, "Never", null, _ => popup.StopAsking());
        }

        static void RateButton(GameObject window, string name, Type handler, Action<Component> click)
        {
            var go = Make(name, window.transform, typeof(Button));
            var component = handler == null ? null : go.AddComponent(handler);
            go.GetComponent<Button>().onClick.AddListener(() => click(component));
        }
    }
}
