/*
 * Closes a configured set of inventory panels when pressed, and is clickable only while the GUI
 * state manager is in the base state. It subscribes to state changes on wake and unsubscribes on
 * destroy.
 */
using UnityEngine;

public class CloseAllBasePanelsButton : MonoBehaviour
{
	[SerializeField]
	private AbstractInventoryPanel[] panelsToClose;

	private CanvasGroup canvasGroup;

	private GUIStateManager guiStateManager;

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		guiStateManager.OnStateChange += OnStateChange;
		// Applies the base state once at wake, so the button starts interactive without waiting
		// for a change event.
		OnStateChange(GUIState.Base);
	}

	private void OnDestroy()
	{
		if (guiStateManager != null)
		{
			guiStateManager.OnStateChange -= OnStateChange;
		}
	}

	private void OnStateChange(GUIState state)
	{
		canvasGroup.interactable = state == GUIState.Base;
		canvasGroup.blocksRaycasts = state == GUIState.Base;
	}

	public void HandlePress()
	{
		foreach (AbstractInventoryPanel panel in panelsToClose)
		{
			panel.ClosePanel(false);
		}
	}
}
