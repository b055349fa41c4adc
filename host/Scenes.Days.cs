// The "Game" scene's pieces for the base between days: the loading screen, the base's day-and-night overlay and the
// weather, and the day's event missions (a rest day), offered once a map piece has been found.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the base's loading screen (TransitionManager, no animator: its animation events are sent by the
        /// caller), the base overlay with its night animator and no sun shafts, and a weather manager without weathers.</summary>
        public static TransitionManager AddBase()
        {
            var transition = Make("TransitionManager", null);
            transition.SetActive(false);
            var manager = transition.AddComponent<TransitionManager>();
            Set(manager, "bubbleClosedTime", 0.5f);
            Set(manager, "minStandardLoadTime", 0.5f);
            Set(manager, "minBubbleFocusTime", 0.5f);
            transition.SetActive(true);

            var weather = Make("WeatherManager", null);
            weather.SetActive(false);
            Set(weather.AddComponent<WeatherManager>(), "weatherObjects", new WeatherManager.WeatherObject[0]);
            weather.SetActive(true);

            var overlay = Make("BaseOverlay", null, typeof(Animator));
            overlay.SetActive(false);
            var controller = overlay.AddComponent<BaseOverlayController>();
            Set(controller, "sunshafts", new SpriteRenderer[0]);
            Set(controller, "nightAnimator", overlay.GetComponent<Animator>());
            overlay.SetActive(true);
            return manager;
        }

        /// <summary>Gives the game's mission manager its event missions of the first tier: a rest day that heals the
        /// team and raises each survivor's maximum health by <paramref name="maxHpBuff"/>.</summary>
        public static RestMissionGenerator AddEventMissions(int maxHpBuff)
        {
            var rest = ScriptableObject.CreateInstance<RestMissionGenerator>();
            Set(rest, "missionId", "rest");
            Set(rest, "locaName", "Missions/Rest");
            Set(rest, "locaDescription", "Missions/RestDescription");
            Set(rest, "chanceForMission", 1f);
            Set(rest, "tier", 1);
            Set(rest, "maxHpBuff", maxHpBuff);
            Set(RAGameManager.FindInstance().MissionManager, "eventMissionGenerators", new GenericEventMissionGenerator[] { rest });
            return rest;
        }
    }
}
