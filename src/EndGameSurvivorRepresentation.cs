/*
 * Fills one end-screen survivor card and animates it in. SetSurvivor writes the name line, colored
 * day range, level badge, overlevel and portrait. Hide and PlayAnimation move the card between a
 * transparent state at hiddenTarget and an opaque state at shownTarget.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGameSurvivorRepresentation : AbstractRatingRepresentation
{
	[Header("Character")] 
	[SerializeField] private Image characterField;
	[SerializeField] private TextMeshProUGUI NameField;
	[SerializeField] private TextMeshProUGUI QuoteField;
	[SerializeField] private Color daysColor;
	
	[SerializeField] CharacterBadgesList badgesList;
	
	
	[Header("Character Badges")]
	[SerializeField] private Image characterLevelBadge;
	[SerializeField] private TextMeshProUGUI characterLevelField;
	[SerializeField] private TextMeshProUGUI characterOverlevelField;
	
	
	
	
	[Header("Tween Settings")]
	[SerializeField] private RectTransform translatingTransform;
	[SerializeField] private RectTransform hiddenTarget;
	[SerializeField] private RectTransform shownTarget;

	[SerializeField] private CanvasGroup canvasGroup;
	[SerializeField] private float tweenDuration;
	[SerializeField] private Ease positionEase;
	[SerializeField] private Ease alphaEase;
	
	public void SetSurvivor(Character survivor, bool win)
	{
		string hex = ColorUtility.ToHtmlStringRGB(daysColor);
		// The line is "NAME <color=#hex>" followed by the localized day_x text for DayFound and "
		// - ". The branch below appends either the current-day label or DayDied, then closes the
		// color tag, so a card found on day 3 who died on day 7 ends "… - 7".
		NameField.text = (survivor.Representation.Fullname + $" <color=#{hex}>" + string.Format(Loca.Get("day_x"), survivor.Stats.DayFound) + " - ").ToUpper();
		badgesList.GetAndSetImage(survivor.Stats.Level, characterLevelBadge, characterLevelField);

		// The overlevel label is visible only above zero, though its text is written either way.
		characterOverlevelField.gameObject.SetActive(survivor.Stats.OverLevel > 0);
		characterOverlevelField.text = "+" + survivor.Stats.OverLevel;
		

		if (win)
		{
			NameField.text += Loca.Get("interface/current_day").ToUpper() + "</color>";
		}
		else
		{
			NameField.text += survivor.Stats.DayDied + "</color>";
		}

		// Without a skin the portrait keeps its prefab sprite and the quote field is hidden.
		if (survivor.Representation.Skin != null)
		{
			characterField.sprite = survivor.Representation.Skin.CharacterSkin;
			characterField.SetNativeSize();
		}
		else
		{
			QuoteField.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The generator picks a quote key using the shared blacklist; the key is localized and
	/// uppercased.
	/// </summary>
	public void GetAndSetRandomQuote(QuoteGenerator generator, List<string> blacklist)
	{
		QuoteField.text = Loca.Get(generator.RandomQuote(blacklist)).ToUpper();
	}

	/// <summary>
	/// Puts the card in the start state that PlayAnimation tweens away from.
	/// </summary>
	public override void Hide()
	{
		canvasGroup.alpha = 0;
		translatingTransform.anchoredPosition = hiddenTarget.anchoredPosition;
	}

	/// <summary>
	/// After the delay, any running fade and move on the card are killed, then the card fades to
	/// opaque and slides to shownTarget over tweenDuration. All tweens are recorded in the
	/// inherited tweens list.
	/// </summary>
	public override void PlayAnimation(float delay)
	{
		TweenCallback callback = () =>
		{
			canvasGroup.DOKill();
			translatingTransform.DOKill();
			tweens.Add(canvasGroup.DOFade(1f, tweenDuration).SetEase(alphaEase));
			tweens.Add(translatingTransform.DOAnchorPos(shownTarget.anchoredPosition, tweenDuration)
				.SetEase(positionEase));
		};
		
		tweens.Add(DOVirtual.DelayedCall(delay, callback));
	}
}
