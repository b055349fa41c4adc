/*
 * Asset mapping a character level to a badge sprite, badge color and text color, five levels per
 * badge entry, with the displayed level number shifted up by one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[CreateAssetMenu(menuName = "RA/Character Badges List")]
public class CharacterBadgesList : ScriptableObject
{
    [SerializeField]
    private BadgeColorSetting[] badgeSprites;

    /// <summary>
    /// E.g. level 12 gives 12/5 = 2.4, and the cast gives index 2; a high level is clamped to the
    /// last entry. The array needs at least one entry.
    /// </summary>
    private int GetIndexForLevel(int level)
    {
        // levels are 5 per rank, but the rank of 0-4 is considered to be level 1.
        return (int)Mathf.Clamp(Mathf.Floor((float)level) / 5, 0, badgeSprites.Length - 1);
    }

    public void GetAndSetImage(int level, Image imageField, TextMeshProUGUI textField = null)
    {
        int index = GetIndexForLevel(level);
        Sprite sprite = badgeSprites[index].image;

        if (imageField != null)
        {
            imageField.sprite = sprite;
            imageField.color = badgeSprites[index].badgeColor;
            imageField.SetNativeSize();

            // A badge entry without a sprite hides the image instead of showing an empty one.
            imageField.enabled = (sprite != null);
        }

        if (textField != null)
        {
            // always display the level as 1 higher
            textField.text = (level + 1).ToString();
            textField.color = badgeSprites[index].textColor;
        }
    }

    [System.Serializable]
    public class BadgeColorSetting
    {
        public Sprite image;
        public Color badgeColor;
        public Color textColor;
    }
}
