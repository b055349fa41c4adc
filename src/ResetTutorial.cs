/*
 * Offers a confirmation prompt that resets saved tutorial progress, and only where a main menu
 * controller exists.
 */
using UnityEngine;

public class ResetTutorial : MonoBehaviour
{
    private void Start()
    {
        if (FindObjectOfType<MainMenuController>() == null)
        {
            // In scenes without a main menu controller, the button object disables itself.
            gameObject.SetActive(false);
        }
    }

    public void TryToResetTutorial()
    {
        var popup = Popup.Instance;

        popup.SetText(Loca.Get("interface/reset_tutorial"), "", false);
        popup.ShowPrompt(() => GameObjectSingleton<TutorialManager>.Instance.ResetTutorial());
    }
}
