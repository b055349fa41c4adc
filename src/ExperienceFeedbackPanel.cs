/*
 * Shows the run specialization's experience bar on the end screen. A reward event caches the old
 * level and experience and snaps the bar to them. When the rating panel finishes,
 * CheckForExperienceDisplay animates to the current values: chaos specializations only update text
 * and add level-up bubbles, while the others chain one bar tween per level gained plus a final
 * partial one. A specialization change recolors and resets the bar and swaps the level display;
 * closing the end panel resets the bubble.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceFeedbackPanel : MonoBehaviour
{
	private RunSpecializationExperienceRewarder _runSpecializationExperienceRewarder;
	private RunSpecializationSelection runSpecializationSelection;
	private RunSpecialization currentRunSpecialization;
	
	private Leveling _leveling;


	/// <summary>
	/// Hold the values from before the reward until CheckForExperienceDisplay consumes them and
	/// clears hasCachedExpReward.
	/// </summary>
	private int cachedOldLevel;
	private long cachedOldExp;

	private bool hasCachedExpReward;

	private EndGamePanel endGamePanel;
	
	
	[Header("References")]
	[SerializeField] private RatingPanel ratingPanel;
	
	[SerializeField] private RectTransform barTransform;
	
	[SerializeField] private LevelUpBubble levelUpBubble;

	[SerializeField] private TextMeshProUGUI experienceTextField;
	[SerializeField] private TextMeshProUGUI experienceNeededTextField;
	
	[SerializeField] private TextMeshProUGUI currentLevelTextField;
	[SerializeField] private TextMeshProUGUI nextLevelTextField;

	[Header("Chaos Path")] 
	[SerializeField] private GameObject normalLevelObject;
	[SerializeField] private GameObject chaosLevelObject;
	
	[SerializeField] private TextMeshProUGUI chaosLevelTextField;
	[SerializeField] private Transform originalLevelupParent;
	[SerializeField] private Transform chaosLevelupParent;


	[Header("Bar Properties")] 
	[SerializeField] private Image colorable;
	[SerializeField] private float minBarSize;
	[SerializeField] private float fullBarSize;

	[Header("Bar Tween")]
	[SerializeField] private float tweenDuration;
	[SerializeField] private Ease tweenEase;

	private void Start()
	{
		runSpecializationSelection = GameObjectSingleton<RunSpecializationSelection>.Instance;
		runSpecializationSelection.OnSpecializationChanged += OnSpecializationChanged;
		
		if (ratingPanel != null)
		{
			ratingPanel.OnFinishedDisplaying += CheckForExperienceDisplay;
		}
		
		_runSpecializationExperienceRewarder = FindObjectOfType<RunSpecializationExperienceRewarder>();
		if (_runSpecializationExperienceRewarder != null)
		{
			_runSpecializationExperienceRewarder.OnExperienceRewarded += OnExperienceRewarded;
		}

		endGamePanel = GetComponentInParent<EndGamePanel>();
		if (endGamePanel != null)
		{
			endGamePanel.OnPanelClosed += OnPanelClosed;
		}

		// Initialises the bar and level display for the specialization already selected.
		OnSpecializationChanged(runSpecializationSelection.CurrentRunSpecialization);
	}

	private void OnSpecializationChanged(RunSpecialization runSpecialization)
	{
		currentRunSpecialization = runSpecialization;
		_leveling = runSpecializationSelection.CurrentRunSpecialization.Leveling;
		colorable.color = runSpecialization.SpecializationColor;
		SetBarPercentage(_leveling.Experience, _leveling.Level);

		if (currentRunSpecialization is ChaosRunSpecialization)
		{
			normalLevelObject.SetActive(false);
			chaosLevelObject.SetActive(true);
			levelUpBubble.transform.SetParent(chaosLevelupParent);
		}
		else
		{
			normalLevelObject.SetActive(true);
			chaosLevelObject.SetActive(false);	
			levelUpBubble.transform.SetParent(originalLevelupParent);
		}

		// Reparenting keeps the old world position, so the bubble is reset to its new parent's
		// origin.
		levelUpBubble.transform.localPosition = Vector3.zero;
	}

	private void OnDestroy()
	{
		if (_runSpecializationExperienceRewarder)
		{
			_runSpecializationExperienceRewarder.OnExperienceRewarded -= OnExperienceRewarded;
		}
		
		if (ratingPanel != null)
		{
			ratingPanel.OnFinishedDisplaying -= CheckForExperienceDisplay;
		}

		if (endGamePanel != null)
		{
			endGamePanel.OnPanelClosed -= OnPanelClosed;
		}
		
		if (runSpecializationSelection != null)
		{
			runSpecializationSelection.OnSpecializationChanged -= OnSpecializationChanged;
		}
	}

	private void OnPanelClosed()
	{
		levelUpBubble.Reset();
	}

	private void OnExperienceRewarded(int oldLevel, long oldExp)
	{
		// Later rewards are ignored until displayed, so the earliest starting point is kept.
		if (hasCachedExpReward)
		{
			return;
		}

		cachedOldLevel = oldLevel;
		cachedOldExp = oldExp;
		SetBarPercentage(cachedOldExp, cachedOldLevel);
		hasCachedExpReward = true;
	}

	public void SetBarPercentage(long experience, int level)
	{
		// Running tweens are killed first so they cannot overwrite the snapped values.
		barTransform.DOKill();
		experienceTextField.DOKill();
		
		
		float percentage = _leveling.GetSpecificLevelUpProgress(experience, level);
		Vector2 size = barTransform.sizeDelta;
		// Width is fullBarSize × level progress, clamped to the bar; with fullBarSize 400, a
		// progress of 0.25 gives 100 and 1.3 gives 400.
		size.x = Mathf.Clamp(fullBarSize * percentage, 0, fullBarSize);
		barTransform.sizeDelta = size;
		

		SetLevelText(level);
		experienceTextField.text = experience.ToString();
	}

	/// <summary>
	/// Level text changes at once, while the width and the number animate over duration, the number
	/// with scrambled digits.
	/// </summary>
	public void TweenBarPercentage(long experience, int level, float duration)
	{
		barTransform.DOKill();
		experienceTextField.DOKill();

		float percentage = _leveling.GetSpecificLevelUpProgress(experience, level);
		Vector2 size = barTransform.sizeDelta;
		size.x = Mathf.Clamp(fullBarSize * percentage, 0, fullBarSize);
		barTransform.DOSizeDelta(size, duration).SetEase(tweenEase);
		
		SetLevelText(level);
		experienceTextField.DOText(experience.ToString(), duration, true, ScrambleMode.Numerals).SetEase(tweenEase);
	}

	private void SetLevelText(int level)
	{
		// Shows "/" followed by the experience required at this level.
		experienceNeededTextField.text = "/" + _leveling.expForLevel(level);
		
		currentLevelTextField.text = string.Format(Loca.Get("level_x"), level).ToUpper();
		chaosLevelTextField.text = string.Format(Loca.Get("level_x"), level).ToUpper();
		nextLevelTextField.text = string.Format(Loca.Get("level_x"), level + 1).ToUpper();
	}

	public void CheckForExperienceDisplay()
	{
		if (!hasCachedExpReward)
		{
			return;
		}

		if (currentRunSpecialization as ChaosRunSpecialization != null)
		{
			SetLevelText(_leveling.Level);
			// Chaos paths skip the bar animation and add one bubble per level gained.
			int levelUpCount = _leveling.Level - cachedOldLevel;
			for (int i = 0; i < levelUpCount; i++)
			{
				levelUpBubble.AddLevelUp();
			}
		}
		else
		{
			List<ExperienceBarTween> experienceBarTweens = new List<ExperienceBarTween>();

			// Example: old level 2 with 50 exp, now level 4 with 30 exp, tweenDuration 3. That
			// gives 2 level-ups and 1 s per tween, producing segments 50→full at level 2, 0→full
			// at level 3, then 30 at level 4.
			int levelUpCount = _leveling.Level - cachedOldLevel;
			// The +1 covers the final partial segment, so with no level-up the whole duration goes
			// to one tween.
			float durationPerTween = tweenDuration / (levelUpCount + 1);
			long startingExperience = cachedOldExp;
			for (int i = 0; i < levelUpCount; i++)
			{
				int level = cachedOldLevel + i;
				experienceBarTweens.Add(
					new ExperienceBarTween(startingExperience, _leveling.expForLevel(level), level,
						durationPerTween));
				// Every segment after the first starts from an empty bar.
				startingExperience = 0;
			}
			
			experienceBarTweens.Add(new ExperienceBarTween(startingExperience, _leveling.Experience, _leveling.Level, durationPerTween));
			StartCoroutine(ChainTweenRoutine(experienceBarTweens));
		}
		hasCachedExpReward = false;
	}

	private IEnumerator ChainTweenRoutine(List<ExperienceBarTween> barTweens)
	{
		while (barTweens.Count > 0)
		{
			TweenBarPercentage(barTweens[0].EndingExperience, barTweens[0].Level, barTweens[0].Duration);
			yield return new WaitForSeconds(barTweens[0].Duration);
			// A segment that ended exactly at its level's requirement counts as a level-up: the
			// bar snaps empty at the next level and a bubble is added. The final segment does this
			// only if the current experience equals the requirement.
			if (barTweens[0].EndingExperience == _leveling.expForLevel(barTweens[0].Level))
			{
				SetBarPercentage(0, barTweens[0].Level + 1);
				levelUpBubble.AddLevelUp();
			}

			barTweens.RemoveAt(0);
		}
	}


	/// <summary>
	/// One segment of the chained bar animation: the target experience within Level and the time it
	/// takes.
	/// </summary>
	public struct ExperienceBarTween
	{
		public long StartingExperience;
		public long EndingExperience;
		public float Duration;
		public int Level;

		public ExperienceBarTween(long _from, long _to, int _level, float _duration)
		{
			StartingExperience = _from;
			EndingExperience = _to;
			Duration = _duration;
			Level = _level;
		}
	}
}
