/*
 * On enable, grows a LineRenderer's width from 0 to 1 over one second and then pulses forever. The
 * material colour yoyos to the target and back while the width dips to 0.75 and returns, each half
 * taking time seconds.
 */
using UnityEngine;
using DG.Tweening;

public class AnimateShader : MonoBehaviour {
	[SerializeField] float time = 0.5f;
	Material mat;
	[SerializeField] Color targetColor;
	[SerializeField] Ease ease;

	LineRenderer line;

	private void OnEnable() {
		line = GetComponent<LineRenderer>();
		mat = line.material;
		line.widthMultiplier = 0;

		DOTween.To(() => line.widthMultiplier, x => line.widthMultiplier = x, 1f, 1f)
			.SetTarget(this)
			.OnComplete(() => blink());
	}

	private void OnDisable() {
		DOTween.Kill(this);
	}

	void blink() {
		// The colour tween restarts blink when it completes, which also starts a new width pulse
		// in step with it.
		mat.DOColor(targetColor, time)
			.SetTarget(this)
			.SetLoops(2, LoopType.Yoyo)
			.SetEase(ease)
			.OnComplete(() => blink());

		DOTween.To(() => line.widthMultiplier, x => line.widthMultiplier = x, 0.75f, time)
			.SetTarget(this)
			.SetLoops(2, LoopType.Yoyo)
			.SetEase(ease);
	}
}
