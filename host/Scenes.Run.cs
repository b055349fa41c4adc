// The "Game" scene's pieces for the end of a day: the survivor truck on the map and its back-to-truck button.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the survivor truck (standing at the survivors' spawn point), its recall manager, the back-to-truck button
        /// and the sound spawner; the "Game" scene holds them already, then they are returned as they are.</summary>
        public static SurvivorTruck AddTruck()
        {
            var existing = Object.FindObjectOfType<SurvivorTruck>();
            if (existing != null) return existing;
            Make("SoundSpawner", null, typeof(SoundSpawner));
            var root = Make("Truck", null);
            root.SetActive(false);
            var truck = root.AddComponent<SurvivorTruck>();
            Set(truck, "returnBoundRepresentation", Make("ReturnBound", root.transform).transform);
            Set(truck, "truckBaseStartPoint", Make("TruckBaseStart", null).transform);
            Set(truck, "doorCloseSound", Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new AudioClip[] { null }));
            Make("[Survivor Spawns]", root.transform);
            Make("Target", root.transform, typeof(BaseCharacterTarget));
            root.SetActive(true);
            Make("BackToTruckManager", null, typeof(BackToTruckManager));
            var button = Make("BackToTruckButton", null, typeof(CanvasGroup), typeof(Button), typeof(BackToTruckButton));
            Set(button.GetComponent<BackToTruckButton>(), "button", button.GetComponent<Button>());
            Set(button.GetComponent<BackToTruckButton>(), "canvasGroup", button.GetComponent<CanvasGroup>());
            button.GetComponent<Button>().onClick.AddListener(button.GetComponent<BackToTruckButton>().HandlePressFromSelf);
            return truck;
        }
    }
}
