// Collection pieces (progress kept between runs): the prestige ("year") panel, the encyclopedia with its skins and
// skin-code entry, and the day-by-day summary of a run. The lead calls them from the builders of the scenes that
// hold them; tests add them to a loaded scene.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prestige panel: its manager (first year costs basePrice parts), the year button that shows
        /// the panel, its cost text and upgrade button, and the year text.</summary>
        public static PrestigeManager AddPrestige(Transform parent, long basePrice)
        {
            var holder = Make("Prestige", parent);
            holder.SetActive(false);
            var manager = Set(holder.AddComponent<PrestigeManager>(), "basePartPriceForPrestige", basePrice);
            var panel = Make("Panel", holder.transform, typeof(Animator), typeof(PrestigePanel)).GetComponent<PrestigePanel>();
            Set(panel, "animator", panel.GetComponent<Animator>());
            Set(panel, "costText", Make("Cost", panel.transform, typeof(Text)).GetComponent<Text>());
            Set(panel, "upgradeButton", Make("Upgrade", panel.transform, typeof(Button)).GetComponent<Button>());
            var year = Make("Year", holder.transform, typeof(Text), typeof(PrestigeLevelTextUI));
            Set(year.GetComponent<PrestigeLevelTextUI>(), "text", year.GetComponent<Text>());
            Make("Year Button", holder.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => panel.ShowPrestigePanel(true));
            holder.SetActive(true);
            return manager;
        }
    }
}
