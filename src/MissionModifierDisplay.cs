/*
 * Shows one mission modifier as a row: SetIcon and SetInfo fill its icon and text, and SetCross
 * shows or hides the not-ready indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionModifierDisplay : MonoBehaviour
{
    [SerializeField]
    private Text textField;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private GameObject notReadyIndicator;

    public void SetIcon(Sprite _icon)
    {
        icon.sprite = _icon;
    }

    public void SetInfo(string text)
    {
        textField.text = text;
    }

    public void SetCross(bool state)
    {
        notReadyIndicator.SetActive(state);
    }
}
