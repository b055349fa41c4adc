/*
 * Labels a toggle tile with its number key, based on its position among the active children of its
 * parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ToggleInstanceKeyBindingText : MonoBehaviour
{
    [SerializeField]
    private Text keybindingText;

    private void OnEnable()
    {
        StartCoroutine(deferedKeybind());
    }

    private IEnumerator deferedKeybind()
    {
        yield return null;

        var t1 = GetComponentInParent<AbstractToggleInstanceForUsable>().transform;

        var t2 = t1.parent;

        // The count is one-based over the active siblings before this tile. The third active tile
        // shows 3, the tenth shows 0, and any tile past the tenth hides its label.
        var buttonIndex = 1;
        foreach (Transform child in t2) {

            if (child == t1) {
                break;
            } else if (child.gameObject.activeInHierarchy && child != t2) {
                buttonIndex += 1;
            }
        }

        if (buttonIndex == 10) {
            buttonIndex = 0;
        }

        if (buttonIndex > 10) {
            keybindingText.gameObject.SetActive(false);
        } else {
            keybindingText.text = buttonIndex.ToString();
        }
    }
}
