// Platform parts of the menu: the rate-us prompt (the game's RatingPopupManager and TimePlayedManager, the rate-us
// plug-in's window buttons). The lead calls AddPlatformPanels from BuildMainMenu.
using System;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static void AddPlatformPanels(Transform canvas)
        {
            AddRatePrompt(canvas);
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
