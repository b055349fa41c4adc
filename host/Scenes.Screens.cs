// The screens' own rules and readouts: the mission cards blocked while the Twitch chat votes and the voting
// countdown on the missions' header (J51); the encyclopedia's entries of the weapons, items, powers and survivors' skins a
// run meets (J44); the daily challenge's new-day mark, its time left and the prestige hidden on a daily run (J05); the
// warning that a new run ends the win streak (J45); the prestige's price, its shake, its year counter and badge (J46); the
// shop's first-purchase bonus (J52).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly Dictionary<string, WeaponInformation> sessionWeapons = new Dictionary<string, WeaponInformation>();

        /// <summary>The weapon kind's information of this id (weapons/id names it), made once a session as the game's assets are
        /// loaded once, so that the menu's encyclopedia and the Game scene's weapons hold the same ones: the starting team's pistol
        /// and the merchant's rifle.</summary>
        public static WeaponInformation Weapon(string id)
        {
            if (!sessionWeapons.TryGetValue(id, out var weapon))
                sessionWeapons[id] = weapon = Set(GunInformation(id == "pistol"
                    ? new BaseWeaponStats { _damage = 15f, _range = 6f, _attacksPerSeconds = 2f, _ammoInClip = 8f, _reloadDuration = 1f,
                        _bulletSpeed = 20f, _precision = 90f, _damageType = DamageType.Kinetic }
                    : new BaseWeaponStats { _damage = 20f, _range = 7f, _attacksPerSeconds = 1.5f, _ammoInClip = 6f, _reloadDuration = 1.5f,
                        _bulletSpeed = 20f, _precision = 95f, _damageType = DamageType.Kinetic }), "id", id);
            return weapon;
        }

        /// <summary>The encyclopedia's categories of what a run meets (J44): the weapon kinds, the base items, the powers and the
        /// run's survivors' skins; a run unlocks their entries (AddEncyclopediaUnlocks).</summary>
        static IEnumerable<EncyclopediaCategory> RunEntryCategories() => new[] {
            Category("encyclopedia/weapons", Set(ScriptableObject.CreateInstance<WeaponInformationList>(), "objects", new ScriptableObject[] { Weapon("pistol"), Weapon("rifle") })),
            Category("encyclopedia/items", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", GameItemKinds())),
            Category("encyclopedia/powers", Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", MapPowerIds.Append("dice").Select(id => (ScriptableObject)Power(id)).ToArray())),
            Category("encyclopedia/survivors", RunPersistency().Skins) };

        /// <summary>The Game scene's readouts: the mission vote's block of the cards and its countdown (J51) and the encyclopedia's
        /// unlocks (J44).</summary>
        static void AddScreenReadouts()
        {
            AddMissionVoteReadouts();
            AddEncyclopediaUnlocks();
        }

        /// <summary>Over the missions panel: its cards take no press while the chat votes (MissionVotingPanel), and its header
        /// shows the voting's time left (MissionVotingTimerDisplay), else its title.</summary>
        static void AddMissionVoteReadouts()
        {
            var panel = Object.FindObjectOfType<MissionsPanel>(true);
            var cards = (Transform)Get(panel, "content");
            Set(panel.gameObject.AddComponent<MissionVotingPanel>(), "cardsCanvas", cards.gameObject.AddComponent<CanvasGroup>());
            var header = Ui("Header", panel.transform, typeof(TMPro.TextMeshProUGUI));
            header.AddComponent<I2.Loc.Localize>().mTerm = "interface/choose_mission";
            header.AddComponent<MissionVotingTimerDisplay>();
        }

        /// <summary>The run's weapons (their kinds), base items and powers unlock their encyclopedia entries as the run holds them,
        /// and each survivor its skin's.</summary>
        static void AddEncyclopediaUnlocks()
        {
            Set(Set(Make("UnlockWeaponInventoryEncyclopediaEntry", null, typeof(UnlockWeaponInventoryEncyclopediaEntry)).GetComponent<UnlockWeaponInventoryEncyclopediaEntry>(),
                "persistency", EncyclopediaStates), "weaponInventory", WeaponInventory);
            foreach (var inventory in new[] { BaseItemInventory, PowerInventory })
                Set(Set(Make("UnlockGenericInventoryEncyclopediaEntry", null, typeof(UnlockGenericInventoryEncyclopediaEntry)).GetComponent<UnlockGenericInventoryEncyclopediaEntry>(),
                    "persistency", EncyclopediaStates), "inventory", inventory);
            var character = Get<GameObject>(Object.FindObjectOfType<SurvivorManager>(), "characterPrefab");
            Set(character.AddComponent<UnlockEncyclopediaSkin>(), "persistency", EncyclopediaStates);
        }

        /// <summary>The base's prestige readouts: the next year's price on the year button, which shakes while the parts pay for it
        /// (and is hidden on a daily run), and the year counter marked ready then.</summary>
        static void AddPrestigeReadouts(Transform holder)
        {
            var button = holder.Find("Year Button").gameObject;
            Set(button.AddComponent<PrestigePrice>(), "prestigePrice", Make("Price", button.transform, typeof(Text)).GetComponent<Text>());
            Animated(button, "Shake", "canPrestige", new[] { 0 });
            button.AddComponent<ShakeIfPrestigeAvailable>();
            button.AddComponent<HideIfDailyMode>();
            var year = holder.Find("Year").gameObject;
            Animated(year, "Ready", "prestigeState", new[] { 0, 1 });
            year.AddComponent<YearCounterState>();
        }

        /// <summary>The year's badge: a star from year 1, bronze, from year 2 silver.</summary>
        static void AddPrestigeBadge(Transform holder)
        {
            var badge = Make("Badge", holder);
            badge.SetActive(false);
            var level = badge.AddComponent<PrestigeBadgeLevel>();
            var star = Make("Star", badge.transform, typeof(Image)).AddComponent<BadgePartRepresentation>();
            BadgeColor Tint(Color color) => Set(ScriptableObject.CreateInstance<BadgeColor>(), "color", color);
            Set(Set(star, "badgeLevelObject", level), "colorablePart", star.GetComponent<Image>());
            Set(star, "badgeStates", new[] {
                new BadgePartRepresentation.BadgeStateForLevel { BadgeLevel = 0, Enabled = false, Color = Tint(Color.white) },
                new BadgePartRepresentation.BadgeStateForLevel { BadgeLevel = 1, Enabled = true, Color = Tint(new Color(0.8f, 0.5f, 0.2f)) },
                new BadgePartRepresentation.BadgeStateForLevel { BadgeLevel = 2, Enabled = true, Color = Tint(new Color(0.75f, 0.75f, 0.75f)) } });
            badge.SetActive(true);
        }

        /// <summary>Gives the object an animator whose parameter's values (a trigger's: 0) enter a state that draws (1) or hides
        /// (0) the object's child of that name, an image not drawn at first.</summary>
        static void Animated(GameObject go, string child, string parameter, int[] values)
        {
            Make(child, go.transform, typeof(Image)).GetComponent<Image>().enabled = false;
            var controller = new RuntimeAnimatorController();
            foreach (var value in values)
            {
                var clip = new AnimationClip { name = child + value, length = 0.25f };
                clip.SetCurve(child, typeof(Image), "m_Enabled", AnimationCurve.Constant(0f, clip.length, values.Length == 1 ? 1f : value));
                controller.AddState(parameter, value, clip);
            }
            go.AddComponent<Animator>().runtimeAnimatorController = controller;
        }

        /// <summary>The menu's readouts: the daily challenge's mark of a day not yet seen on its button and the time left of the
        /// day's challenge in its panel (J05), the warning on New Run that it ends the win streak (J45), and the shop's
        /// first-purchase bonus on its part pack (J52).</summary>
        static void AddMenuReadouts(Transform canvas)
        {
            Make("New", canvas.Find("Daily")).AddComponent<DailyModeNewNotification>();
            var daily = Object.FindObjectOfType<DailyModePanel>(true);
            Set(Set(Ui("Time Remaining", daily.transform, typeof(TMPro.TextMeshProUGUI)).AddComponent<DailyTimeRemainingDisplay>(), "panel", daily),
                "baseString", "interface/daily_time_remaining");
            Set(Ui("Streak Warning", canvas.Find("New Run"), typeof(WinStreakResetWarning)).GetComponent<WinStreakResetWarning>(), "persistency", RunPersistency());
            Make("First Purchase Bonus", canvas.Find("Shop/parts_tier_1"), typeof(BonusFirstPurchaseRepresentation));
        }
    }
}
