/*
 * Runs the reward popup. StartRewardSequence resets the panels, stores the rewards and callback,
 * and shows the overlay. When FinishOpening is called, a coroutine shows each reward in turn on
 * one card and waits for NextReward before hiding it. After the last card, a summary of all
 * rewards is built and opened, and ClosePopup runs the callback and hides everything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENRIVAN.Games.RA.Game.RewardSystem;
using ZENRIVAN.OptimizationTools;
using Sirenix.OdinInspector;
using UnityEngine;

public class RewardDisplayManager : GameObjectSingleton<RewardDisplayManager>
{
    [SerializeField] bool overlayVisible;
    [SerializeField] GameObject nextButton;

    [SerializeField] RewardSummary summaryPanel;
    [SerializeField] Transform summaryPanelContent;
    [SerializeField] RewardDisplayGraphic summaryPanelRewardPrefab;

    [SerializeField] GameObject singleRewardPanel;
    [SerializeField] GameObject singleRewardCloseButton;

    [SerializeField] List<DisplayReward> debugDisplayRewards;
    [SerializeField] VariableSound soundEffect;

    public bool OverlayVisible
    {
        get { return overlayVisible; }
        set
        {
            overlayVisible = value;

            // Setting the property, unlike the field, also drives the animator's visible flag.
            animator.SetBool(visibleAnimatorId, overlayVisible);
        }
    }

    public bool NextButtonVisible
    {
        get { return nextButtonVisible; }
        set
        {
            nextButtonVisible = value;
            nextButton.SetActive(nextButtonVisible);
        }
    }

    protected override bool dontDestroyOnLoad => false;



    bool nextButtonVisible;
    bool continueRoutine;
    bool waitingForVisible;
    Animator animator;
    RewardDisplayGraphic rewardDisplayGraphic;
    readonly int visibleAnimatorId = Animator.StringToHash("visible");
    System.Action cachedCallback;

    List<DisplayReward> currentRewards;

    [Button]
    public void ShowDebugReward()
    {
        StartRewardSequence(debugDisplayRewards);
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        rewardDisplayGraphic = GetComponentInChildren<RewardDisplayGraphic>();

        Refresh();
    }

    void Refresh()
    {
        NextButtonVisible = false;
        singleRewardPanel.SetActive(false);
        summaryPanel.SetVisible(false);
    }

    public void StartRewardSequence(RewardBundle bundle, System.Action callback = null)
    {
        var rewards = ConvertRewardBundleToDisplayRewards(bundle);
        StartRewardSequence(rewards, callback);
    }

    public void StartRewardSequence(List<DisplayReward> rewards, System.Action callback = null)
    {
        // Stopping coroutines and rebinding the animator lets a new sequence interrupt one already
        // running.
        StopAllCoroutines();
        animator.Rebind();
        Refresh();

        cachedCallback = callback;

        currentRewards = rewards;

        OverlayVisible = true;

        singleRewardPanel.SetActive(true);
        // FinishOpening starts the routine only while this is set, and the routine clears it, so
        // the routine starts once per sequence.
        waitingForVisible = true;
    }

    public void FinishOpening()
    {
        if (waitingForVisible)
        {
            StartCoroutine(RewardShowingRoutine());
        }
    }

    IEnumerator RewardShowingRoutine()
    {
        waitingForVisible = false;
        int index = 0;

        if (currentRewards.Count == 1)
        {
            singleRewardCloseButton.SetActive(true);
        }
        else
        {
            singleRewardCloseButton.SetActive(false);
        }

        while (index < currentRewards.Count)
        {
            rewardDisplayGraphic.SetVisible(true);

            rewardDisplayGraphic.SetDisplayReward(currentRewards[index]);
            NextButtonVisible = true;

            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(soundEffect);

            index++;

            // Resetting the flag before waiting ignores NextReward calls made during the previous
            // gap; the routine polls it each frame.
            continueRoutine = false;
            while (continueRoutine == false)
            {
                yield return null;
            }

            rewardDisplayGraphic.SetVisible(false);

            NextButtonVisible = false;

            // A real-time wait still passes when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.5f);
        }

        singleRewardPanel.SetActive(false);

        GenerateRewardSummary();
    }

    public void NextReward()
    {
        continueRoutine = true;
    }

    void GenerateRewardSummary()
    {
        // Clears entries from a previous sequence before building new ones.
        foreach (Transform child in summaryPanelContent)
        {
            Destroy(child.gameObject);
        }

        foreach (var reward in currentRewards)
        {
            var newSummaryReward = Instantiate(summaryPanelRewardPrefab);
            newSummaryReward.transform.SetParent(summaryPanelContent);
            // SetParent keeps world scale by default, so local scale is reset to one.
            newSummaryReward.transform.localScale = Vector3.one;

            newSummaryReward.SetDisplayReward(reward);
        }

        summaryPanel.CorrectScrollPositionAndOpen();
    }

    public void ClosePopup()
    {
        // The callback runs before the panels hide; with none given, nothing is called.
        cachedCallback?.Invoke();

        summaryPanel.SetVisible(false);
        OverlayVisible = false;
    }

    List<DisplayReward> ConvertRewardBundleToDisplayRewards(RewardBundle bundle)
    {
        // Each contained reward becomes one DisplayReward. Names and icon come from its reward
        // type with the outcome arguments, and the amount from the definition's arguments. No
        // gameObjectImage is set, so cards use the sprite.
        return bundle.ContainedRewards.Select(reward =>
        {
            var rewardType = reward.Definition.RewardType;
            return new DisplayReward()
            {
                nameSingular = rewardType.GetRewardName(reward.OutcomeArguments),
                namePlural = rewardType.GetRewardNamePlural(reward.OutcomeArguments),
                image = rewardType.GetRewardIcon(reward.OutcomeArguments),
                amount = reward.Definition.Arguments.Amount
            };
        }).ToList();
    }
}
