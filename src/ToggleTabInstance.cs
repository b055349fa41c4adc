/*
 * A tab toggle that shows one content object and tints its background with selectionColor while
 * the Toggle is on; Update re-applies the tint every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTabInstance : MonoBehaviour
{
    [SerializeField] private GameObject objectToActivate;
    [SerializeField] private Image background;
    [SerializeField] private Color selectionColor;

    private Toggle toggle;
    private Color initialColor;

    private ToggleTabInstance[] tabInstances;

    private void Awake() {
        if (toggle == null) {
            toggle = GetComponent<Toggle>();
        }

        initialColor = background.color;

        toggle.onValueChanged.AddListener(ToggleValueChanged);
        // Collects the tab components under the same parent, this one included; tabs on inactive
        // objects are not found.
        tabInstances = toggle.transform.parent.GetComponentsInChildren<ToggleTabInstance>();
    }

    private void ToggleValueChanged(bool b)
    {
        // Every collected tab's content is turned off first, then this tab's content takes the new
        // value, so a tab switching on hides the content of all the others.
        foreach (var instance in tabInstances) {
            if (instance != toggle) {
                instance.RefreshActivationState(false);
            }
        }
        RefreshActivationState(b);
    }

    public void RefreshActivationState(bool state)
    {
        objectToActivate.SetActive(state);
    }

    private void Update()
    {
        background.color = toggle.isOn ? selectionColor : initialColor;
    }
}
