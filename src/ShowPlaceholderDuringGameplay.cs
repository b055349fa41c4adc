using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Switches objects based on active scene.
/// Shows a placeholder sprite in config/gameover if active, 
/// Otherwise the real content in mainmenu. Adjusts layout and target
/// of button based on current scene
/// </summary>
public class ShowPlaceholderDuringGameplay : MonoBehaviour {
	[SerializeField]
	private GameObject restrictedObject;
	[SerializeField]
	private GameObject placeholderObject;
	[SerializeField]
	private float placeholderAlpha = 0.5f;
	[SerializeField]
	private bool useCanvases;
	[SerializeField]
	private CanvasGroup canvasToDim;

	private void Start() {
		bool inGame = FindObjectOfType<MainMenuController>() != null;

		if (useCanvases) {
			CanvasGroup placeholderCanvas = placeholderObject.GetComponent<CanvasGroup>();
			CanvasGroup restrictedCanvas = restrictedObject.GetComponent<CanvasGroup>();

			LayoutElement placeholderlayouter = placeholderObject.GetComponent<LayoutElement>();
			LayoutElement restrictedlayouter = restrictedObject.GetComponent<LayoutElement>();

			SetCanvasEnabled(restrictedCanvas, restrictedlayouter , inGame);
			SetCanvasEnabled(placeholderCanvas, placeholderlayouter, !inGame);
		}
		else {
			restrictedObject.SetActive(inGame);
			placeholderObject.SetActive(!inGame);
		}

		if(canvasToDim != null) {
			canvasToDim.alpha = inGame ? 1 : placeholderAlpha;
		}
	}

	private void SetCanvasEnabled(CanvasGroup canvas, LayoutElement layout, bool visible) {
		canvas.alpha = visible ? 1 : 0;
		layout.ignoreLayout = !visible;
		canvas.interactable = visible;
		canvas.blocksRaycasts = visible;
	}
}
