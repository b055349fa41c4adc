// The "Game" scene's pieces for the end of a day: the survivor truck on the map, its back-to-truck button and the view's
// button that centres it on the truck.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds (after the HUD's canvas) the survivor truck (standing at the survivors' spawn point) with the target its
        /// survivors board at (found by their target search on the Default layer), its recall manager, the back-to-truck button
        /// and the button that centres the view on the truck on the canvas, and the sound spawner.</summary>
        static void AddTruck()
        {
            Make("SoundSpawner", null, typeof(SoundSpawner));
            var root = Make("Truck", null);
            root.SetActive(false);
            var truck = root.AddComponent<SurvivorTruck>();
            Set(truck, "returnBoundRepresentation", Make("ReturnBound", root.transform).transform);
            Set(truck, "truckBaseStartPoint", Make("TruckBaseStart", null).transform);
            Set(truck, "doorCloseSound", Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new AudioClip[] { null }));
            Set(truck, "audio", root.AddComponent<AudioSource>());
            Make("Bumper", root.transform, typeof(BoxCollider2D), typeof(BusContactDamage)).GetComponent<BoxCollider2D>().isTrigger = true;
            Set(truck, "drivingVector", Vector3.right);
            Set(Set(truck, "baseMoveDistance", 6f), "mapMoveDistance", 6f);
            Set(Set(truck, "baseTransitionTime", 1.5f), "mapTransitionTime", 1f);
            Set(truck, "reverseDistanceFactor", 1f);
            Make("[Survivor Spawns]", root.transform);
            Make("Target", root.transform, typeof(CircleCollider2D), typeof(BaseCharacterTarget)).GetComponent<CircleCollider2D>().isTrigger = true;
            root.AddComponent<SurvivorTruckDispatcher>();
            root.SetActive(true);
            AddCamera(root.transform);
            Make("Weather", null, typeof(WeatherManager));
            var overlay = Make("Base Overlay", null, typeof(Animator), typeof(BaseOverlayController));
            Set(overlay.GetComponent<BaseOverlayController>(), "nightAnimator", overlay.GetComponent<Animator>());
            Set(overlay.GetComponent<BaseOverlayController>(), "sunshafts", new SpriteRenderer[0]);
            Make("BackToTruckManager", null, typeof(BackToTruckManager));
            var button = Make("BackToTruckButton", GameObject.Find("Canvas").transform, typeof(CanvasGroup), typeof(Button), typeof(BackToTruckButton));
            Set(button.GetComponent<BackToTruckButton>(), "button", button.GetComponent<Button>());
            Set(button.GetComponent<BackToTruckButton>(), "canvasGroup", button.GetComponent<CanvasGroup>());
            button.GetComponent<Button>().onClick.AddListener(button.GetComponent<BackToTruckButton>().HandlePressFromSelf);
            var center = Make("TruckViewButton", GameObject.Find("Canvas").transform, typeof(Button), typeof(CenterCameraOnSurvivorTruck));
            Set(Set(center.GetComponent<CenterCameraOnSurvivorTruck>(), "duration", 0.5f), "ease", DG.Tweening.Ease.OutQuad);
            center.GetComponent<Button>().onClick.AddListener(center.GetComponent<CenterCameraOnSurvivorTruck>().CenterOnTruck);
        }

        /// <summary>The main camera with its panning by the UI axes (its pan target is the one target it follows, which the views
        /// move and KeepTargetPointOnMap keeps on the map), and ZoomToBase: the base view, the view that follows the driving bus, and
        /// the map views (the free one starts at the truck).</summary>
        static void AddCamera(Transform truck)
        {
            var camera = Make("Main Camera", null, typeof(Camera), typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D),
                typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom));
            camera.tag = "MainCamera";
            camera.AddComponent<InputAxisCameraMovement>().Speed = 10f; // the player pans the view with the UI axes
            camera.transform.position = new Vector3(0f, 0f, -10f);
            var pro = camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            var zoom = Make("ZoomToBase", null);
            zoom.SetActive(false);
            var toBase = zoom.AddComponent<ZoomToBase>();
            Set(toBase, "cam", camera.GetComponent<Camera>());
            Set(toBase, "camera2D", pro);
            Set(toBase, "baseCam", new CamSetting { cameraTarget = Make("Base View", null).transform, camZoom = 5f, maxZoomin = 1f, maxZoomout = 1f });
            Set(toBase, "busDrivingCam", new CamSetting { cameraTarget = Make("Bus View", null).transform, camZoom = 5f, maxZoomin = 1f, maxZoomout = 1f });
            Set(toBase, "mapFreeCam", new CamSetting { cameraTarget = truck });
            Set(toBase, "targetPointKeeper", Set(zoom.AddComponent<KeepTargetPointOnMap>(), "proCam2D", pro));
            zoom.SetActive(true);
        }
    }
}