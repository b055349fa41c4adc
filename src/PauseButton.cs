/*
 * Shows the on-screen pause button only while the pause manager allows pausing, and forwards
 * presses to the pause menu.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    [SerializeField] private GameObject button;
    private bool visible = true;
    private PauseManager pauseManager;
    public void OnPressed()
    {
        // Going through TryToPause applies the same permission check as the Menu button.
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<PauseMenu>().TryToPause();
    }

    private void Start()
    {
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
    }

    private void Update()
    {
        if(pauseManager == null)
        {
            return;
        }
        // The visible flag limits SetActive calls to the frames where the permission changes.
        if (visible && !pauseManager.AllowedToPause)
        {
            visible = false;
            button.SetActive(visible);
        }
        else if (!visible && pauseManager.AllowedToPause)
        {
            visible = true;
            button.SetActive(visible);
        }
    }
}
