/*
 * Types a cached line into the text field at a fixed rate while looping a speech sound. Bracketed
 * words are colored, and a stored callback runs once when typing ends or the bubble closes. Say
 * stops any current line, caches the new text and callback, then asks the base bubble to expand.
 * ApplyCachedInformation starts the typing tween and the sound loop.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TeacherSpeechBubble : AbstractInfoBubble
{
	[SerializeField]
	private TextMeshProUGUI textField;

	[SerializeField]
	private float timePerChar = 0.03f;

	[SerializeField]
	private VariableSound speechSound;

	[SerializeField]
	private Color buttonsColor;

	private bool talking;

	private string cachedSaying;

	private Action cachedCallback;

	private SoundSpawner soundSpawner;

	private Coroutine talkingRoutine;

	private AudioSource currentAudioSource;

	private Tween textTween;

	protected override void Awake()
	{
		base.Awake();
		soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;
	}

	public void Say(string toSay, Action callback = null)
	{
		// Stopping first runs any pending callback of the previous line before it is replaced.
		StopTalking();
		cachedCallback = callback;
		cachedSaying = toSay;
		TryToExpand();
	}

	public override void ApplyCachedInformation()
	{
		talking = true;
		talkingRoutine = StartCoroutine(TalkingSoundRoutine());

		textTween?.Kill();
		textField.text = "";

		string endText = WrapText(cachedSaying);
		// Duration uses the raw text length: 50 characters at 0.03 s give 1.5 s. SetUpdate(true)
		// keeps typing going while the game is paused.
		textTween = textField.DOText(endText, timePerChar * cachedSaying.Length).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate
		{
			StopTalking();
			cachedCallback = null;
		});
	}

	private string WrapText(string input)
	{
		string htmlStringRGB = ColorUtility.ToHtmlStringRGB(buttonsColor);

		// Example: "[Space]" becomes "<color=#RRGGBB>[Space]</color>" with the configured button
		// color.
		var result = input.Replace("[", $"<color=#{htmlStringRGB}>[").Replace("]", "]</color>");

		return result;
	}

	private void StopTalking()
	{
		if(cachedCallback != null)
        {
			// The callback is cleared before it is invoked, so a callback that calls Say again
			// cannot rerun itself.
			Action callback = cachedCallback;
			cachedCallback = null;
			callback();
		}
		talking = false;
	}

	private IEnumerator TalkingSoundRoutine()
	{
		while (talking)
		{
			currentAudioSource = soundSpawner.PlaySound(speechSound);
			// Each clip plays to its full length in real time, and the loop checks talking before
			// replaying.
			yield return new WaitForSecondsRealtime(currentAudioSource.clip.length);
		}
	}

	protected override void OnClose()
	{
		// Closing early still fires the pending callback through StopTalking.
		StopTalking();

		if (currentAudioSource != null)
        {
			currentAudioSource.Stop();
        }

		if (talkingRoutine != null)
        {
			StopCoroutine(talkingRoutine);
        }
		textTween?.Kill();
	}
}
