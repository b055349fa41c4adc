// The loot crates at the Game scene's base (J42): the crate store loads with the scene and saves on each won day
// (LootCratePersistOnWaveEnd); "Crates" shows how many are unopened (CrateCountDisplay) and its button lists them, a crate
// a line: pressed while locked it starts unlocking (an hour), once unlocked it opens in the crate window (CrateOpenWindow),
// whose button opens it and redeems its bundle into the reward overlay.
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.Games.CrateSystem;

namespace Host
{
    public static partial class Scenes
    {
        static void AddCrates(Transform canvas)
        {
            Make("LootCratePersistOnWaveEnd", null, typeof(LootCratePersistOnWaveEnd));
            var window = Ui("CrateOpenWindow", canvas, typeof(CanvasGroup));
            window.SetActive(false);
            var open = Set(window.AddComponent<CrateOpenWindow>(), "crateManager", LootCrates);
            Set(Set(open, "button", Ui<Button>("Button", window.transform)), "targetTransform", Ui("Crate", window.transform).transform);
            window.SetActive(true);

            var root = Ui("Crates", canvas);
            root.SetActive(false);
            Set(root.AddComponent<CrateCountDisplay>(), "text", Ui<Text>("Count", root.transform));
            var list = Ui("List", root.transform).transform;
            var prefab = EngineLoop.CreatePrefab("Crate");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Animator>();
            Set(prefab.AddComponent<LootCrateInstanceRepresentation>(), "useStyle", false);
            prefab.AddComponent<Button>();
            Ui<Text>("State", prefab.transform);
            root.SetActive(true);

            void Refresh()
            {
                foreach (Transform line in list) Object.Destroy(line.gameObject);
                foreach (var crate in LootCrates.LootCrates)
                {
                    var line = Object.Instantiate(prefab, list).GetComponent<LootCrateInstanceRepresentation>();
                    line.Setup(crate);
                    line.GetComponentInChildren<Text>().text = crate.IsUnlocked ? "unlocked" : crate.IsUnlocking ?
                        System.TimeSpan.FromSeconds(crate.RemainingSeconds).ToString(@"hh\:mm\:ss") : "locked";
                    line.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        if (crate.IsUnlocked) open.ShowForCrate(line, Refresh);
                        else if (crate.IsLocked) { crate.StartUnlock(); Refresh(); }
                    });
                }
            }
            Ui<Button>("Button", root.transform).onClick.AddListener(Refresh);
        }
    }
}
