/*
 * Shows the end-of-game result panel whenever the game manager raises GameFinished. A win goes
 * straight into a transition bubble: its entered callback locks the camera zoom onto the bus and
 * its exited callback reveals the victory UI. A defeat first fades in a blocking overlay and
 * waits, then runs the same transition with the defeat camera lock and the defeat UI. Once the UI
 * is set up, the rating panel is shown after ratingPanelDelay. The back-to-menu button undoes the
 * open state and raises OnPanelClosed.
 */
using System;
using DG.Tweening;
using TMPro;
using Rewired;
using UnityEngine;

public class EndGamePanel : AbstractExpandablePanel
{
	/// <summary>
	/// Raised last in OnBackToMenu, after the panel has collapsed and the blocker has started
	/// fading out.
	/// </summary>
	public event Action OnPanelClosed;
	
	/// <summary>
	/// Hashed once so each SetBool on the "open" parameter skips a string lookup.
	/// </summary>
	private static readonly int openAnimatorId = Animator.StringToHash("open");
	
	private Animator animator;
	private TransitionManager transitionManager;
	private ZoomToBase zoom;

	[SerializeField] private GameObject victoryObject;
	[SerializeField] private GameObject defeatObject;
	[SerializeField] private TextMeshProUGUI currentDayField;
	[SerializeField] private BackToMenuButton _backToMenuButton;

	[SerializeField] private CanvasGroup defeatBlockerImage;
	[SerializeField] private float defeatfadeAlpha;
	[SerializeField] private float defeatFadeDuration;
	[SerializeField] private float defeatWaitDuration;
	
	[SerializeField] private RatingPanel ratingPanel;
	[SerializeField] private float ratingPanelDelay;
	
	
	private RAGameManager gameManager;
	
	/// <summary>
	/// The blocker starts invisible and lets clicks through; only a defeat turns it on.
	/// </summary>
	private void Awake()
	{
		transitionManager = GameObjectSingleton<TransitionManager>.Instance;
		
		animator = GetComponent<Animator>();
		zoom = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ZoomToBase>();
		
		gameManager = RAGameManager.FindInstance();
		gameManager.GameFinished += GameFinished;
		
		_backToMenuButton.WasPressed += OnBackToMenu;

		defeatBlockerImage.interactable = false;
		defeatBlockerImage.blocksRaycasts = false;
		defeatBlockerImage.alpha = 0f;
	}

	private void Start()
	{
		// Hidden at start; GameFinished reactivates it, and the event subscription made in Awake
		// remains in place while the object is inactive.
		SetGameObjectActive(false);
	}

	private void OnDestroy()
	{
		if (gameManager != null)
		{
			gameManager.GameFinished -= GameFinished;
		}

		if (_backToMenuButton != null)
		{
			_backToMenuButton.WasPressed -= OnBackToMenu;
		}
	}

	private void OnBackToMenu()
	{
		// The blocker stops taking input before its fade-out starts, so clicks pass through for
		// the whole fade.
		animator.SetBool(openAnimatorId, false);
		SetPanelExpanded(false);
		defeatBlockerImage.interactable = false;
		defeatBlockerImage.blocksRaycasts = false;
		defeatBlockerImage.DOFade(0f, defeatFadeDuration).SetEase(Ease.OutSine);
		OnPanelClosed?.Invoke();
	}
	
	

	/// <summary>
	/// Ignores ease, duration and callback; expanding or collapsing only forwards the state to
	/// OpenStateEvent.
	/// </summary>
	protected override void AnimatePanel(bool expand, Ease ease, float duration, Action callback)
	{
		OpenStateEvent(expand);
	}

	private void GameFinished(bool win)
	{
		SetGameObjectActive(true);
		// The day label is the current wave number inserted into the localized "day_x" format.
		currentDayField.text = string.Format(Loca.Get("day_x"), gameManager.WaveInfo.WaveNumber).ToUpper();
		SetPanelExpanded(true);
		
		
		// A win skips the blocker fade and the wait entirely.
		if (win)
		{
			GameWon();
			return;
		}

		// The defeat transition is wrapped in a delegate so it starts only after the fade and the
		// wait have finished.
		Action loadingScreen = () =>
		{
			Action onFullyEnteredCallback = () =>
			{
				zoom.LockToDefeat();
			};
			
			Action onFullyExitedCallback = () =>
			{
				setupUiElements(false);
			};

			transitionManager.SetPermanaentBubble(onFullyEnteredCallback, onFullyExitedCallback);
		};
		
		defeatBlockerImage.interactable = true;
		defeatBlockerImage.blocksRaycasts = true;
		// Fade to defeatfadeAlpha over defeatFadeDuration, then wait defeatWaitDuration, then
		// start the transition; a 0.5 s fade and a 1 s wait start it 1.5 s after defeat.
		defeatBlockerImage.DOFade(defeatfadeAlpha, defeatFadeDuration).SetEase(Ease.OutSine).OnComplete(() =>
		{
			DOVirtual.DelayedCall(defeatWaitDuration, () =>
			{
				loadingScreen.Invoke();
			});
		});
	}
	
	private void GameWon()
	{
		Action onFullyEnteredCallback = () =>
		{
			zoom.LockToDrivingBus();
		};
			
		Action onFullyExitedCallback = () =>
		{
			setupUiElements(true);
		};

		transitionManager.SetPermanaentBubble(onFullyEnteredCallback, onFullyExitedCallback);
	}

	/// <summary>
	/// Exactly one of the victory and defeat objects ends up active; the rating appears
	/// ratingPanelDelay seconds after the open animation is triggered.
	/// </summary>
	private void setupUiElements(bool won)
	{
		animator.SetBool(openAnimatorId, true);
			
		victoryObject.SetActive(won);
		defeatObject.SetActive(!won);

		DOVirtual.DelayedCall(ratingPanelDelay, () =>
		{
			ratingPanel.ShowRating();
		});
	}
}
