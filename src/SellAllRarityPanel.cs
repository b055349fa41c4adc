/*
 * Shows this panel's Image only while at least one of its child sell-all buttons is active, and
 * re-checks whenever any of them reports a visibility change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellAllRarityPanel : MonoBehaviour
{
    private SellAllWeaponsButton[] buttons;
    private Image image;

    private void Awake() {
        image = GetComponent<Image>();
        // Without the includeInactive flag, this finds only buttons whose objects are active at
        // Awake. The handler ignores the passed flag and reads each button's activeSelf instead.
        buttons = GetComponentsInChildren<SellAllWeaponsButton>();
        foreach (var b in buttons) {
            b.OnVisibilityChanged += OnVisibilityChanged;
        }
    }

    private void OnDestroy() 
    {
        if (buttons != null) {
            foreach (var b in buttons) {
                if (b != null) {
                    b.OnVisibilityChanged -= OnVisibilityChanged;
                }
            }
        }
    }

    private void OnVisibilityChanged(bool visibility)
    {
        foreach (var b in buttons) {
            if (b.gameObject.activeSelf) {
                image.enabled = true;
                return;
            }
        }

        image.enabled = false;
    }
}
