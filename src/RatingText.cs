/*
 * A rating row whose title shows a name with a count or a percentage, and whose score ticks up
 * from zero.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class RatingText : AbstractSlidingRatingRepresentation
{
    [SerializeField]
    private TextMeshProUGUI titleTextField;

    [SerializeField]
    private TextMeshProUGUI scoreTextField;

    [SerializeField]
    private float tickingDuration = 3f;

    [SerializeField]
    private Color multipleColor;

    public void SetRatable(IRunRatingPoints r)
    {
        //Set name
        string colorHex = ColorUtility.ToHtmlStringRGB(multipleColor);
        // A count of zero adds nothing; otherwise, for example, a count of 3 appends x3 in the
        // highlight color.
        string appended = r.Count == 0 ? String.Empty : $"<color=#{colorHex}> x{r.Count}</color>";
        titleTextField.text = r.Name.ToUpper() + appended;

        SetScore(r.Value);
    }

    public void SetMultiplier(IRunRatingMultiplier r, int absValue)
    {
        string colorHex = ColorUtility.ToHtmlStringRGB(multipleColor);
        // The multiplier is shown as a truncated percent, so 0.255 becomes 25%.
        string appended = $"<color=#{colorHex}> {(int)(r.BonusMultiplier * 100f)}%</color>";
        titleTextField.text = r.Name.ToUpper() + appended;

        SetScore(absValue);
    }

    public void SetScore(float score)
    {
        // Reset to 0 so the text tween scrambles numerals up to the formatted score over
        // tickingDuration.
        scoreTextField.text = "0";
        scoreTextField.DOText(NumberToString.Format(score), tickingDuration, scrambleMode: ScrambleMode.Numerals);
    }
}
