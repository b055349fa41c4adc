/*
 * Shows one character in a day summary. The portrait background is colored by remaining health.
 * Overlays mark a character who died on that day or was found on it, and badges show the level and
 * over-level.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DaySummarySurvivor : MonoBehaviour
{
	[SerializeField] private Image characterField;

	[Header("Health")]
	[SerializeField] private Color deadColor;
	[SerializeField] private Image characterBackground;
	[SerializeField] private HealthThresholdGroup healthThresholdGroup;

	[Header("Character Badges")]
	[SerializeField] private Image characterLevelBadge;
	[SerializeField] private TextMeshProUGUI levelField;
	[SerializeField] private TextMeshProUGUI overLevelField;
	[SerializeField] private CharacterBadgesList badgesList;

	[Header("Overlays")]
	[SerializeField] private GameObject deadOverlay;
	[SerializeField] private GameObject newOverlay;

	public void ApplyCharacter(Character character, int day)
	{
		// The badge stays hidden until the badge list has filled it below.
		characterLevelBadge.gameObject.SetActive(false);

		characterField.sprite = character.Representation.Skin.CharacterSkin;
		characterBackground.color = healthThresholdGroup.GetColor(character.Stats.RemainingHealthPercentage);

		// DayDied is one-based and day is zero-based; -1 means still alive. The dead color
		// replaces the health color set just above.
		if (character.Stats.DayDied != -1 && character.Stats.DayDied == (day + 1))
		{
			deadOverlay.SetActive(true);
			characterBackground.color = deadColor;
		}

		// A character found on this day gets the new overlay and a half-transparent portrait; for
		// example, alpha 1 becomes 0.5.
		if(character.Stats.DayFound == (day + 1))
		{
			newOverlay.SetActive(true);
			var imgColor = characterField.color;
			imgColor.a = imgColor.a / 2;
			characterField.color = imgColor;
		}

		badgesList.GetAndSetImage(character.Stats.Level, characterLevelBadge, levelField);
		characterLevelBadge.gameObject.SetActive(true);
		overLevelField.gameObject.SetActive(character.Stats.OverLevel > 0);
		// The text is written even when hidden, so an over-level of 0 gives "+0" on an inactive
		// field.
		overLevelField.text = "+" + character.Stats.OverLevel;
	}

	/// <summary>
	/// Recolors only the background, from the same health thresholds used in ApplyCharacter.
	/// </summary>
	public void ApplyHealth(float healthPercent)
	{
		characterBackground.color = healthThresholdGroup.GetColor(healthPercent);
	}
}
