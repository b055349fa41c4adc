// The tutorial's own parts in the "Game" scene (job J04): the teacher's speech bubbles, and the base tutorials, which the
// teacher's hints drive while the tutorial runs.
using UnityEngine;
using TMPro;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The tutorial's parts of the "Game" scene, over the base's canvas (its teacher bubble, food bar, character
        /// info bubble) and the HUD's day bar.</summary>
        static void AddTutorial()
        {
            var baseCanvas = GameObject.Find("BaseUI/Canvas").transform;
            var teacher = Object.FindObjectOfType<TeacherBubble>(true);
            foreach (var side in new[] { "left", "right", "center" })
            {
                var bubble = Ui(side + "SpeechBubble", teacher.transform, typeof(CanvasGroup), typeof(TeacherSpeechBubble)).GetComponent<TeacherSpeechBubble>();
                Set(Set(bubble, "tweenSetting", panelTween), "speechSound", Sound("speech"));
                Set(bubble, "textField", Ui<TextMeshProUGUI>("Text", bubble.transform));
                Set(teacher, side + "SpeechBubble", bubble);
            }
            // The first base: the day counter, the threat counter and the food bar it points at, and the survivor's class in
            // the character info bubble.
            Ui("ClassMarker", baseCanvas.Find("CharacterInfoBubble"), typeof(TutorialSurvivorClassMarker));
            var threat = Fill(Ui("ThreatCounter", baseCanvas, typeof(ZombieThreatDisplay)).GetComponent<ZombieThreatDisplay>());
            var first = Make("FirstBaseTutorial", null, typeof(RectTransform), typeof(FirstBaseTutorial)).GetComponent<FirstBaseTutorial>();
            Set(first, "dayCounter", GameObject.Find("Canvas/DayBar").transform);
            Set(Set(first, "threatCounter", threat.transform), "foodBar", baseCanvas.Find("FoodBalance"));
        }
    }
}
