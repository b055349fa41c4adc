/*
 * Builds and plays the end-of-run score breakdown. When the game finishes, GeneratePanels fills
 * the content with the point items, an optional group of multipliers, the final score and the
 * highscores button. Each entry is queued with the delay to wait after it appears, and the panel
 * then fades in. ShowRating plays the queued entries in order and raises OnFinishedDisplaying at
 * the end. The dividers, final score and button are reused across runs by parking them under
 * hiddenContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RatingPanel : MonoBehaviour
{
    [Header("Run Rater")] [SerializeField] private RunRater runRater;

    [Header("Transition Tween")] [SerializeField]
    private PanelTweenSetting tweenSetting;

    [SerializeField] private CanvasGroup canvasGroup;

    [Header("References")] [SerializeField]
    private RatingText ratingTextPrefab;

    [SerializeField] private RatingText ratingMultiplierPrefab;
    [SerializeField] private Transform content;
    [SerializeField] private Transform hiddenContent;
    [SerializeField] private RectTransform scrollRectTran;
    [SerializeField] private VerticalLayoutGroup layoutGroup;

    [Header("Item Properties")] [SerializeField]
    private float delayBetweenItems;

    [SerializeField] private float delayBeforeHighscoresButton;

    [SerializeField] private float itemHeight;

    [Header("Final Score")] [SerializeField]
    private float delayBetweenGroups;

    [SerializeField] private RatingDivider multipliersDivider;

    [SerializeField] private RatingDivider finalScoreDivider;
    [SerializeField] private RatingText finalScore;
    [SerializeField] private RatingDivider highscoresButton;

    /// <summary>
    /// Maps each entry to the delay RatingRoutine waits after that entry's animation starts.
    /// </summary>
    private readonly Dictionary<AbstractRatingRepresentation, float> animationQueue =
        new Dictionary<AbstractRatingRepresentation, float>();

    /// <summary>
    /// Holds only the number of point items, and is used only to size the scroll rect.
    /// </summary>
    private float itemAmount;
    private RAGameManager gameManager;

    public Action OnFinishedDisplaying;

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.GameFinished += GameFinished;
        Cleanup();
    }

    private void OnDisable()
    {
        if (gameManager != null)
            gameManager.GameFinished -= GameFinished;
    }

    public void SetVisible(bool visible)
    {
        canvasGroup.DOFade(visible ? 1 : 0, visible ? tweenSetting.ExpandingDuration : tweenSetting.ShrinkingDuration)
            .SetEase(visible ? tweenSetting.ExpandingEase : tweenSetting.ShrinkingEase);

        canvasGroup.blocksRaycasts = visible;
        canvasGroup.interactable = visible;
    }

    private void GameFinished(bool win)
    {
        GeneratePanels();
        SetVisible(true);
    }

    /// <summary>
    /// The reusable pieces are moved to hiddenContent before the content children are destroyed, so
    /// only the instantiated items are removed.
    /// </summary>
    public void Cleanup()
    {
        multipliersDivider.transform.SetParent(hiddenContent);
        finalScoreDivider.transform.SetParent(hiddenContent);
        finalScore.transform.SetParent(hiddenContent);
        highscoresButton.transform.SetParent(hiddenContent);

        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }

        multipliersDivider.Hide();
        finalScoreDivider.Hide();
        finalScore.Hide();
        highscoresButton.Hide();
    }


    /// <summary>
    /// For example, 4 items of height 50 with spacing 10 and padding 5 + 5 give 200 + 30 + 10 =
    /// 240. The clamp keeps the spacing at 0 when there are no items, rather than negative.
    /// </summary>
    private void SetScrollRectSize()
    {
        //item height fudge
        float itemAmountHeight = itemHeight * itemAmount;

        //spacing between items
        float spacingHeight = Mathf.Clamp(layoutGroup.spacing * (itemAmount - 1f), 0f, int.MaxValue);

        //padding of layoutgroup
        int paddingHeight = layoutGroup.padding.top + layoutGroup.padding.bottom;

        float height = itemAmountHeight + spacingHeight + paddingHeight;

        Vector2 size = scrollRectTran.sizeDelta;
        size.y = height;
        scrollRectTran.sizeDelta = size;
    }

    public void ShowRating()
    {
        StartCoroutine(RatingRoutine());
    }

    public void GeneratePanels()
    {
        Cleanup();
        animationQueue.Clear();

        int initialRating = runRater.PointsScore;

        // Ratables with a zero count or zero value are left out of the breakdown.
        IRunRatingPoints[] ratingPoints =
            runRater.OrderedRatables.Where(t => t.Count != 0 && t.Value != 0).ToArray();

        //setting item amount for scroll rect
        itemAmount = ratingPoints.Length;

        SetScrollRectSize();

        for (int i = 0; i < ratingPoints.Length; i++)
        {
            RatingText ratingItem = Instantiate(ratingTextPrefab, Vector3.zero, Quaternion.identity, content);
            ratingItem.Hide();
            ratingItem.SetRatable(ratingPoints[i]);
            animationQueue.Add(ratingItem, delayBetweenItems);
        }

        bool areSomeRatingMultipliers = false;

        // The multiplier group is added when any multiplier has a nonzero bonus, and then every
        // multiplier is listed.
        foreach (IRunRatingMultiplier multiplier in runRater.OrderedRatingMulitpliers)
        {
            if (multiplier.BonusMultiplier != 0f)
            {
                areSomeRatingMultipliers = true;
            }
        }

        if (areSomeRatingMultipliers)
        {
            multipliersDivider.transform.SetParent(content);
            animationQueue.Add(multipliersDivider, delayBetweenItems);

            foreach (IRunRatingMultiplier multiplier in runRater.OrderedRatingMulitpliers)
            {
                // Each multiplier's row is computed from the base points score, not from the
                // result of the previous multiplier.
                int rating = multiplier.Value(initialRating);
                RatingText ratingMultiplierItem = Instantiate(ratingMultiplierPrefab, Vector3.zero, Quaternion.identity,
                    content);

                ratingMultiplierItem.Hide();
                ratingMultiplierItem.SetMultiplier(multiplier, rating);

                animationQueue.Add(ratingMultiplierItem, delayBetweenItems);
            }
        }

        //final score
        finalScoreDivider.transform.SetParent(content);
        animationQueue.Add(finalScoreDivider, delayBetweenItems);

        finalScore.transform.SetParent(content);
        finalScore.SetScore(runRater.FinalScore);
        // The delay of 0 makes the highscores button appear together with the final score. Its own
        // delay is the wait before OnFinishedDisplaying is raised.
        animationQueue.Add(finalScore, 0);

        highscoresButton.transform.SetParent(content);
        animationQueue.Add(highscoresButton, delayBeforeHighscoresButton);
    }


    private IEnumerator RatingRoutine()
    {
        foreach (KeyValuePair<AbstractRatingRepresentation, float> pair in animationQueue)
        {
            pair.Key.PlayAnimation(0);
            yield return new WaitForSeconds(pair.Value);
        }

        OnFinishedDisplaying?.Invoke();
    }
}
