/*
 * ShowBubble expands the inherited info panel and collapses it after bubbleStayDuration. Calling
 * it again restarts the timer.
 */
using DG.Tweening;
using UnityEngine;

public class BackToBaseHoldInfoBubble : AbstractInfoBubble {
	[SerializeField] private float bubbleStayDuration;

	private Tween waitTween;

	public void ShowBubble() {
		waitTween?.Kill();
		SetPanelExpanded(true, false, null);
		// SetUpdate(false) uses scaled time, so the wait pauses while timeScale is 0.
		waitTween = DOVirtual.DelayedCall(bubbleStayDuration, () => SetPanelExpanded(false, false, null)).SetUpdate(false);
	}

	public override void ApplyCachedInformation() {
	}
}
