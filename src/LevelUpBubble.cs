/*
 * Counts level-ups since the last Reset. The first one opens the panel at once with no multiplier,
 * and each later one shows a count such as " x3".
 */
using TMPro;
using UnityEngine;

public class LevelUpBubble : AbstractInfoBubble
{
	[SerializeField]
	private TextMeshProUGUI multiplierField;

	private int levelsIncreased;

	public override void ApplyCachedInformation()
	{
	}

	public void AddLevelUp()
	{
		levelsIncreased++;
		if (levelsIncreased == 1)
		{
			multiplierField.text = "";
			SetPanelExpanded(expand: true, instant: true);
		}
		else
		{
			multiplierField.text = " x" + levelsIncreased;
		}
	}

	public void Reset()
	{
		levelsIncreased = 0;
		SetPanelExpanded(expand: false);
	}
}
