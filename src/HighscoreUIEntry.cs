/*
 * Formats one leaderboard row. It shows a colored rank prefix, then the user name cut to 18
 * characters, then the score's formatted text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class HighscoreUIEntry : AbstractSlidingRatingRepresentation
{
    [SerializeField] private TextMeshProUGUI titleTextField;
    [SerializeField] private TextMeshProUGUI scoreTextField;
    [SerializeField] private Color[] RankingNameColors;
    [SerializeField] private Color rankingColor;

    public void Setup(IScore score, string userName)
    {
        string colorString = ColorUtility.ToHtmlStringRGB(rankingColor);
        string titleString = $"<color=#{colorString}>{score.rank}) </color>";
        string fixedUsername = userName.Substring(0, Mathf.Min(userName.Length, 18));

        // Rank 1 takes RankingNameColors[0]; ranks past the array length keep the default name
        // color.
        if (score.rank <= RankingNameColors.Length)
        {
            string nameColorString = ColorUtility.ToHtmlStringRGB(RankingNameColors[Mathf.Clamp(score.rank - 1, 0, RankingNameColors.Length - 1)]);
            fixedUsername = $"<color=#{nameColorString}>{fixedUsername}</color>";
        }
        
        titleTextField.text = titleString + fixedUsername;
        scoreTextField.text = score.formattedValue;
    }
}
