// A pad's parts (job J54) beyond the event systems' navigation (Scenes.Settings): on the map a pad loots, strikes with the
// airstrike and uses the slots' powers at the view's middle, its triggers gated by the buttons held, with the loot glyph
// shown there while loot lies under it; at the base its StartGame presses the start; in the menu the column's buttons skip
// the hidden ones and the meta tree scrolls to the node a pad selects.
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The Game scene's pad triggers: UseLooter loots at the view's middle (ControllerActivatedLooter); UseAirStrike,
        /// once let go, strikes there with the basic airstrike (ControllerActivatedUsable), unless SelectSpecialPower is held;
        /// with it held, ComboSpecialPower1 and 2 use their slot's power (ControllerActivatedSpecialSlot); StartGame presses the
        /// base's start while the truck is at the base (ControllerBaseOnlyRestriction). On the HUD, shown only while a pad is in
        /// use, the loot glyph while loot lies at the view's middle.</summary>
        static void AddPadControls()
        {
            var root = Make("PadControls", null);
            root.SetActive(false);
            var looter = Make("Looter", root.transform).AddComponent<ControllerActivatedLooter>();
            PadTrigger<ControllerTriggeredAction>(looter.gameObject, RewiredButtonKey.UseLooter, looter.ActivateLooter);
            var airstrike = Set(Make("Airstrike", root.transform).AddComponent<ControllerActivatedUsable>(), "usable",
                GameObject.Find("Basic").transform.Find("Airstrike").GetComponent<ClickerUsable>());
            PadTrigger<ControllerReleaseTriggeredAction>(airstrike.gameObject, RewiredButtonKey.UseAirStrike, airstrike.ActivateUsable);
            Set(airstrike.gameObject.AddComponent<ControllerTriggerButtonRestriction>(), "button", RewiredButtonKey.SelectSpecialPower);
            var slots = GameObject.Find("BaseUI").transform.Find("PowerSlots");
            for (int i = 0; i < slots.childCount && i < 2; i++)
            {
                var slot = Set(Make("PowerSlot" + (i + 1), root.transform).AddComponent<ControllerActivatedSpecialSlot>(), "slot", slots.GetChild(i).GetComponent<SpecialPowerSlotProxy>());
                PadTrigger<ControllerTriggeredAction>(slot.gameObject, i == 0 ? RewiredButtonKey.ComboSpecialPower1 : RewiredButtonKey.ComboSpecialPower2, slot.ActivateUsable);
                Set(Set(slot.gameObject.AddComponent<ControllerTriggerButtonRestriction>(), "button", RewiredButtonKey.SelectSpecialPower), "mustBePressed", true);
            }
            root.SetActive(true);

            var start = GameObject.Find("Canvas/Base/Start");
            Set(start.AddComponent<ControllerTriggeredButton>(), "buttonKey", RewiredButtonKey.StartGame);
            start.AddComponent<ControllerBaseOnlyRestriction>();

            var glyphs = Ui("PadGlyphs", GameObject.Find("Canvas").transform, typeof(HideIfNotUsingController));
            Set(Ui("LootGlyph", glyphs.transform).AddComponent<ContextLootGlyphFeedback>(), "glyph", Ui("Glyph", glyphs.transform.Find("LootGlyph")));
        }

        /// <summary>A pad trigger of this kind on the object, for the button.</summary>
        static void PadTrigger<T>(GameObject go, RewiredButtonKey button, UnityAction action) where T : ControllerTriggeredAction
        {
            var trigger = Set(go.AddComponent<T>(), "buttonKey", button);
            var onPress = new UnityEvent();
            onPress.AddListener(action);
            Set(trigger, "action", onPress);
        }

        /// <summary>The menu's pad parts: its column's buttons skip the hidden ones (DeactivatedButtonSkipper: Continue without
        /// a saved run, Daily before the tutorial is done), and a meta tree node selected by a pad is scrolled into view
        /// (MetaTreeNodeButton on the node's button).</summary>
        static void AddMenuPad(Transform canvas)
        {
            foreach (var name in new[] { "Continue", "New Run", "Daily", "Encyclopedia Button", "Settings Button", "Credits", "Quit" })
                canvas.Find(name).gameObject.AddComponent<DeactivatedButtonSkipper>();
            var node = (AbstractSelectableIcon)Get(Object.FindObjectOfType<MetaTreePanel>(true), "itemPrefab");
            node.MyButton.gameObject.AddComponent<MetaTreeNodeButton>();
        }
    }
}
