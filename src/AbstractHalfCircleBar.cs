/*
 * Slides a UI bar's RectTransform along x in proportion to a 0–1 percentage. The bar tweens from
 * the position captured in Awake, and subclasses can override UpdatePosition.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AbstractHalfCircleBar : MonoBehaviour {
	[SerializeField] protected float minXPos;

	public float Percentage {
		get { return percentage; }
		set {
			float clampedValue = Mathf.Clamp01(value);
			// Only a changed clamped value restarts the tween. Setting 1.3 and then 1 updates
			// once, because both clamp to 1.
			if (percentage != clampedValue) {
				percentage = clampedValue;
				UpdatePosition();
			}
		}
	}

	protected virtual void Awake() {
		myRect = GetComponent<RectTransform>();
		position = basePosition = myRect.localPosition;
		UpdatePosition();
	}

	protected virtual void UpdatePosition() {
		float bottomPosition = minXPos;
		// The offset works out to minXPos·(1−p) − minXPos. With minXPos 50 and base x 0: p 0 gives
		// 0, p 0.5 gives −25, and p 1 gives −50.
		position.x = basePosition.x - minXPos + bottomPosition * Mathf.Abs(1f - percentage);
		// Killing the running tween stops two moves from fighting. SetUpdate(true) runs the move
		// on unscaled time, so it still animates while timeScale is 0.
		myRect.DOKill();
		myRect.DOLocalMove(position, tweenDuration).SetEase(tweenEase).SetUpdate(true);
	}

	protected float percentage;
	protected RectTransform myRect;
	protected Vector3 position;
	protected Vector3 basePosition;
	[SerializeField] private float tweenDuration;
	[SerializeField] private Ease tweenEase;
}
