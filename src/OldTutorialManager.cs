/*
 * Shows tutorial pages one at a time in a bubble over a darkened background, with the game paused.
 * Each request is queued as an action, and CheckQueue starts the next one only when no page is
 * showing. The next button walks a page's followingTutorial chain and records every page shown.
 * When a chain ends and the queue is empty, all recorded pages are marked read, the tutorial is
 * dismissed and the game is unpaused.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OldTutorialManager : MonoBehaviour
{
	[SerializeField] private CanvasGroup backgroundPanel;
	[SerializeField] private PanelTweenSetting backgroundTween;
	[SerializeField] private GameObject button;

    [SerializeField] private float noClickDutation = .5f;

    private TutorialInfoBubble bubble;

	private TutorialPage currentPage;
	private int currentPageNumber;
	private int currentPageNumberMax;
	private Transform currentPageAnchor;

	private bool nextButtonEnabled;

	List<System.Action> queuedActions = new List<System.Action>();

	List<TutorialPage> pagesToMarkFinished = new List<TutorialPage>();

	void Start()
	{
		bubble = FindObjectOfType<TutorialInfoBubble>();

		// Resets to the hidden, unpaused state. This needs the bubble found on the line above.
		DismissTutorial();
	}

	public void QueueTutorial(TutorialPage tutorialPage, Transform anchor)
	{
		System.Action action = () =>
		{
			ShowTutorialBubble(tutorialPage, anchor);
		};

		queuedActions.Add(action);

		CheckQueue();
	}

	private void CheckQueue()
	{
		if(currentPage == null)
		{
			if(queuedActions.Count == 0)
			{
				foreach(TutorialPage page in pagesToMarkFinished)
				{
					page.MarkAsRead();
				}
				pagesToMarkFinished.Clear();
				DismissTutorial();
				return;
			}
			// The first action is taken off the queue before it is invoked, so showing its bubble
			// never runs the same request twice.
			var action = queuedActions[0];
			queuedActions.Remove(action);
			action?.Invoke();
		}
	}

	private void ShowTutorialBubble(TutorialPage tutorialPage, Transform anchor)
	{
		// The first page of a chain works out the total and starts at 1; the following pages count
		// up. A chain of three shows 1/3, 2/3, 3/3.
		if(currentPage == null)
		{
			CalculatePageNumbers(tutorialPage);
			currentPageNumber = 1;
		}
		else
		{
			currentPageNumber++;
		}

		// Pausing is locked so nothing else can unpause while the bubble is up.
		GameObjectSingleton<PauseManager>.Instance.DisabledPausing = true;
		GameObjectSingleton<PauseManager>.Instance.SetPaused(true);

		nextButtonEnabled = false;

		currentPageAnchor = anchor;
		currentPage = tutorialPage;

		ShowBackground();

		bubble.SetCachedTutorial(tutorialPage, currentPageNumber, currentPageNumberMax);

		bubble.SetTarget(anchor.position);

		// The final argument ignores time scale, so the delay still runs while paused. Presses
		// during the first noClickDutation seconds are ignored.
		DOVirtual.DelayedCall(noClickDutation, () => nextButtonEnabled = true, true);
	}

	private void CalculatePageNumbers(TutorialPage tutorialPage)
	{
		currentPageNumberMax = 1;
		var followingTutorial = tutorialPage;
		// Counts this page plus every page that follows it.
		while(followingTutorial.followingTutorial != null)
		{
			currentPageNumberMax++;
			followingTutorial = followingTutorial.followingTutorial;
		}
	}

	private void ShowBackground()
	{
		button.SetActive(true);
		backgroundPanel.interactable = true;
		backgroundPanel.blocksRaycasts = true;

		backgroundPanel.DOFade(1f, backgroundTween.ExpandingDuration).SetEase(backgroundTween.ExpandingEase).SetUpdate(true);
	}

	public void DismissTutorial()
	{
		currentPage = null;

		GameObjectSingleton<PauseManager>.Instance.DisabledPausing = false;
		GameObjectSingleton<PauseManager>.Instance.SetPaused(false);

		backgroundPanel.interactable = false;
		backgroundPanel.blocksRaycasts = false;

		backgroundPanel.DOFade(0, backgroundTween.ShrinkingDuration).SetEase(backgroundTween.ShrinkingEase).SetUpdate(true);

		bubble.Hide();

		button.SetActive(false);
	}

	public void HandleNextButton()
	{
		if (nextButtonEnabled == false)
		{
			return;
		}

		if (currentPage == null)
		{
			return;
		}

		// Pages are only marked read once the whole queue has emptied, in CheckQueue.
		pagesToMarkFinished.Add(currentPage);

		if (currentPage.followingTutorial != null)
		{
			ShowTutorialBubble(currentPage.followingTutorial, currentPageAnchor);
			return;
		}

		// Clearing the current page lets CheckQueue either start the next queued request or
		// dismiss everything.
		currentPage = null;
		CheckQueue();
	}
}
