/*
 * Runs a loot progress display. It has a fill bar rounded to whole pixel steps, animated dots
 * while looting, a bouncing pointer arrow, a container that scales in and out, and pooled particle
 * bursts. Awake gets the pool and switches everything off. Each setter kills the earlier tween or
 * coroutine before it starts a new one, so repeated calls never stack animations.
 */
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using System.Collections;
using UnityEngine;

public class LootProgressCanvas : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Image fill;

	[SerializeField]
	private UnityEngine.UI.Image dots;

	[SerializeField]
	private float dotAnimInterval;

	[SerializeField]
	private RectTransform pointerArrow;

	[SerializeField]
	private RectTransform pointerStart;

	[SerializeField]
	private float pointDistance;

	[SerializeField]
	private Transform container;

	[SerializeField]
	private PanelTweenSetting popupTween;

	[SerializeField]
	private int pixelHeight;

	[SerializeField]
	private Transform particlePivot;

	[SerializeField]
	private ParticleSystem particles;

	private GameObjectPool pool;

	private Coroutine dotRoutine;

	private float fillPercentage;

	public float FillPercentage
	{
		get
		{
			return fillPercentage;
		}
		set
		{
			fillPercentage = value;
			// Rounds the fill to whole pixels of the bar. For example, with pixelHeight 40 a value
			// of 0.52 gives 20.8, which rounds to 21, so the fill becomes 0.525.
			fill.fillAmount = Mathf.Round(fillPercentage * pixelHeight) / pixelHeight;
		}
	}

	private void Awake()
	{
		pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
		SetVisible(visible: false);
		SetPointing(_pointing: false);
		SetActiveLooting(state: false);
	}

	public void SetPointing(bool _pointing)
	{
		pointerArrow.gameObject.SetActive(_pointing);
		// Stopping the tween and resetting the position means every bounce starts from
		// pointerStart, even after repeated calls.
		pointerArrow.DOKill();
		pointerArrow.localPosition = pointerStart.localPosition;
		if (_pointing)
		{
			// Moves down by pointDistance and back up, 0.5 s each way, without end (-1 loops in
			// yoyo mode).
			pointerArrow.DOLocalMoveY(pointerArrow.localPosition.y - pointDistance, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}
	}

	public void SetVisible(bool visible)
	{
		// Stops any scale tween still running in the other direction, so the last call decides the
		// final scale.
		container.DOKill();
		Vector3 endValue = visible ? Vector3.one : Vector3.zero;
		float duration = visible ? popupTween.ExpandingDuration : popupTween.ShrinkingDuration;
		Ease ease = visible ? popupTween.ExpandingEase : popupTween.ShrinkingEase;
		container.DOScale(endValue, duration).SetEase(ease);
	}

	public void PlayParticles()
	{
		if (!(particles == null))
		{
			Transform particleTransform = pool.RequestInstance(particles.transform);
			// The cast to Vector2 drops z, so the particles spawn at z 0.
			particleTransform.position = (Vector2)particlePivot.position;
			particleTransform.GetComponent<ParticleSystem>().Play();
		}
	}

	public void SetActiveLooting(bool state)
	{
		dots.enabled = state;
		// Stops the running dot loop first, so two loops never fight over fillAmount.
		if (dotRoutine != null)
		{
			StopCoroutine(dotRoutine);
		}
		if (state)
		{
			dotRoutine = StartCoroutine(DotRoutine());
		}
	}

	private IEnumerator DotRoutine()
	{
		// One WaitForSeconds is reused for every step. The dots cycle through 0.33, 0.66, 1 and 0
		// until the coroutine is stopped.
		WaitForSeconds delay = new WaitForSeconds(dotAnimInterval);
		while (true)
		{
			dots.fillAmount = 0.33f;
			yield return delay;
			dots.fillAmount = 0.66f;
			yield return delay;
			dots.fillAmount = 1f;
			yield return delay;
			dots.fillAmount = 0f;
			yield return delay;
		}
	}
}
