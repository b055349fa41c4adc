/*
 * Button that queues its tutorial page with OldTutorialManager when pressed. It hides for good
 * once the page is read. While the page is unread, it can follow a linked panel's open state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialButton : MonoBehaviour
{
	[SerializeField] private TutorialPage tutorial;
	[SerializeField] private Transform bubbleOrigin;
	[SerializeField] private AbstractExpandablePanel hidingPanel;

	/// <summary>
	/// If true, the button shows only while the panel is closed; if false, only while it is open.
	/// </summary>
	[SerializeField] private bool panelMustBeClosed = true;

	[SerializeField] private bool useCamSpaceProxy;

	/// <summary>
	/// Created on the first press and reused after that; it holds the screen position of
	/// bubbleOrigin.
	/// </summary>
	private RectTransform cameraSpaceProxy;

	OldTutorialManager tutorialManager;

	bool tutorialFinished = false;

	private void Start()
	{
		if (hidingPanel != null)
		{
			hidingPanel.OnOpenStateChanged += OnHidingPanelOpenStateChanged;
		}
	}

	private void OnDestroy()
	{
		if (hidingPanel != null)
		{
			hidingPanel.OnOpenStateChanged -= OnHidingPanelOpenStateChanged;
		}
	}

	private void OnEnable()
	{
		if(tutorial.HasBeenRead)
		{
			// Deactivating the object also runs OnDisable, which removes the finished handler.
			HideButton();
		}
		else
		{
			tutorial.OnTutorialFinished += HideButton;
		}
	}

	private void OnDisable()
	{
		if(tutorial != null)
		{
			tutorial.OnTutorialFinished -= HideButton;
		}
	}

	public void HandlePress()
	{
		var bubbleTransform = bubbleOrigin;

		if (useCamSpaceProxy)
		{
			if (cameraSpaceProxy == null)
			{
				cameraSpaceProxy = new GameObject(gameObject.name + " camera space proxy").AddComponent<RectTransform>();
			}

			// Converts the origin's world position to screen coordinates for the bubble anchor.
			cameraSpaceProxy.position = Camera.main.WorldToScreenPoint(bubbleOrigin.transform.position);

			bubbleTransform = cameraSpaceProxy;
		}

		// The manager is looked up by type on every press.
		tutorialManager = FindObjectOfType<OldTutorialManager>();

		tutorialManager.QueueTutorial(tutorial, bubbleTransform);
	}

	private void HideButton()
	{
		gameObject.SetActive(false);
		// From here on, panel state changes no longer reactivate the button.
		tutorialFinished = true;
	}

	private void HideButtonTemporary()
	{
		gameObject.SetActive(false);
	}

	private void OnHidingPanelOpenStateChanged(bool state)
	{
		if (tutorialFinished)
		{
			return;
		}

        // When an OnlyShowDuringGuiState on this object reports that it is not shown, the panel
        // state is ignored.
        var showDuringGUIState = GetComponent<OnlyShowDuringGuiState>();
        if (showDuringGUIState != null)
        {
            if (showDuringGUIState.isBeingShown == false)
            {
                return;
            }
        }

		if (panelMustBeClosed)
		{
			gameObject.SetActive(!state);
		}
		else
		{
			gameObject.SetActive(state);
		}
	}
}
