/*
 * Grows the Outline effect distance from zero to one on select or hover and shrinks it back on
 * deselect or exit. The outline color comes from the Image color, and again from GlyphDisplay
 * whenever its background color changes. The selected flag keeps pointer-exit from hiding an
 * outline that selection shows. Every tween uses SetUpdate(true), so it runs independently of the
 * time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Animate UI-Outline based on selected status with DOTween
/// </summary>
[RequireComponent(typeof(Outline))]
public class OutlineButton : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler {
	[SerializeField]
	private bool darker;
	private Outline outline;
	private bool selected;
	private GlyphDisplay glyphDisplay;
	private Tween myTween;
	private Selectable selectable;
	private const float highlightTweenduration = 0.08f;
	private const float deselectTweenduration = 0.06f;
	/// <summary>
	/// Any running tween is killed and the outline collapsed, so a re-enabled button starts
	/// unhighlighted and unselected.
	/// </summary>
	protected void OnEnable() {
		outline = GetComponent<Outline>();
		selectable = GetComponent<Selectable>();

		myTween?.Kill();
		outline.effectDistance = Vector2.zero;
		selected = false;
	}

	protected void Start() {
		Color color = GetComponent<Image>().color;
		UpdateColor(color);

		glyphDisplay = GetComponent<GlyphDisplay>();

		if (glyphDisplay != null) {
			glyphDisplay.OnBackgroundColorChanged += UpdateColor;
		}
	}

	protected void OnDestroy(){
		if (glyphDisplay != null) {
			glyphDisplay.OnBackgroundColorChanged -= UpdateColor;
		}
	}

	public void UpdateColor(Color color) {
		Color oppositeColor;

		if (darker) {
			oppositeColor = Color.black;
		}
		else {
			oppositeColor = Color.white;
		}

		// Blends 70% toward black or white; for pure red (1,0,0) with a white target this gives
		// (1,0.7,0.7).
		Color effectColor = Color.Lerp(color, oppositeColor, 0.7f);

		outline.effectColor = effectColor;
	}

	public void OnSelect(BaseEventData eventData) {
		ShowOutline();
		selected = true;
	}

	public void OnDeselect(BaseEventData eventData) {
		HideOutline();
		selected = false;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		if (!selected) {
			ShowOutline();
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (!selected) {
			HideOutline();
		}
	}

	public void ShowOutline() {
		myTween?.Kill();
		// The grow tween starts from a zero-delay call, and only if a Selectable exists and is
		// interactable, so a button without a Selectable never shows the outline.
		TweenCallback callback = delegate {
			if (selectable != null) {
				if (selectable.interactable) {
					myTween = DOTween.To(() => outline.effectDistance, x => outline.effectDistance = x, Vector2.one, highlightTweenduration).SetEase(Ease.OutBack).SetUpdate(true);
				}
			}
		};

		myTween = DOVirtual.DelayedCall(0f, callback).SetUpdate(true);
	}

	public void HideOutline() {
		myTween?.Kill();
		myTween = DOTween.To(() => outline.effectDistance, x => outline.effectDistance = x, Vector2.zero, deselectTweenduration).SetEase(Ease.InSine).SetUpdate(true);
	}
}
