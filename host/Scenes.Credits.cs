// The credits of the "Main Menu" scene (job J07): the menu's camera (ProCamera2D) over two characters standing in the
// menu's world, the credits manager that hides the menu and takes the camera from one credited character to the next,
// the credits panel with the credit display, and its skip button, shown while the credits run.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the credits to the menu, opened by the canvas's Credits button.</summary>
        static void AddCredits(Transform canvas)
        {
            var camera = Make("Main Camera", null, typeof(Camera), typeof(ProCamera2D));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.GetComponent<Camera>().orthographicSize = 5f;
            var credits = new[] {
                new GameCredit { PersonName = "The team", Credits = new[] { "Game design", "Programming" }, FocusZoom = 2f, FocusRotation = 5f },
                new GameCredit { PersonName = "You", Credits = new[] { "Thanks for playing" }, FocusZoom = 3f, OverrideFocusTime = 2f } };
            for (int i = 0; i < credits.Length; i++)
                (credits[i].InGameCharacter = Make("Credited Character " + (i + 1), null).transform).position = new Vector3(3f * i - 2f, -1f, 0f);

            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var root = Make("Credits Panel", null, typeof(Canvas));
            root.SetActive(false);
            var menu = Set(root.AddComponent<CreditsMenu>(), "tweenSetting", tween);
            Set(Set(menu, "canvasGroup", root.AddComponent<CanvasGroup>()), "background", Make("Background", root.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            var panel = Make("Panel", root.transform).transform;
            Set(menu, "panel", panel);
            var display = Make("Credit", panel, typeof(CreditDisplay)).GetComponent<CreditDisplay>();
            Set(Set(display, "NameField", Make("Name", display.transform, typeof(Text)).GetComponent<Text>()), "imageField", Make("Picture", display.transform, typeof(Image)).GetComponent<Image>());
            Set(display, "creditFields", new[] { Make("Line1", display.transform, typeof(Text)).GetComponent<Text>(), Make("Line2", display.transform, typeof(Text)).GetComponent<Text>() });
            var skip = Make("Skip", panel, typeof(Button), typeof(CreditsSkipButton));
            skip.GetComponent<Button>().onClick.AddListener(skip.GetComponent<CreditsSkipButton>().Skip);
            skip.GetComponent<Button>().onClick.AddListener(menu.HandleBackButton);
            root.SetActive(true);

            var manager = Make("Credits Manager", null);
            manager.SetActive(false);
            var credited = manager.AddComponent<CreditsManager>();
            Set(credited, "originTarget", Make("Origin", manager.transform).transform);
            System.Array.Find(typeof(CreditsManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic),
                field => field.FieldType == typeof(GameCredit[])).SetValue(credited, credits); // the credits list
            Set(Set(credited, "thingsToHide", new[] { canvas.gameObject }), "thingsToShow", new[] { skip });
            Set(Set(credited, "focusTime", 3f), "zoomDuration", 0.5f);
            manager.SetActive(true);
            var open = Make("Credits", canvas, typeof(Button)).GetComponent<Button>();
            open.onClick.AddListener(() => menu.ForceState(true)); // the credits panel first, where the manager finds the display
            open.onClick.AddListener(credited.InitiateCredits);
        }
    }
}
