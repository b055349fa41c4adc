/*
 * Hides every panel in the list and then shows the requested one, which does not have to be in the
 * list.
 */
using UnityEngine;

public class GUIPanelSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject[] GUIPanels;

    public void SwitchPanels(GameObject panel)
    {
        foreach (var p in GUIPanels)
        {
            p.SetActive(false);
        }

        panel.SetActive(true);
    }
}
