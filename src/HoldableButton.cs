/*
 * Makes a Button repeat while held. Pointer down clicks once and starts a coroutine that clicks
 * again after startInterval. Each later wait shrinks by a quarter, down to minInterval. Pointer up
 * stops the repeating.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoldableButton : MonoBehaviour
{
	[SerializeField] private float startInterval = 1f;
	[SerializeField] private float minInterval = .1f;
	
	private float currentInterval;
	private Button myButton;
	
	private void Awake()
	{
		myButton = GetComponent<Button>();
		EventTrigger eventTrigger = myButton.gameObject.AddComponent<EventTrigger>();

		EventTrigger.Entry pointerDownEntry = new EventTrigger.Entry
		{
			eventID = EventTriggerType.PointerDown
		};
		
		pointerDownEntry.callback.AddListener((d) =>
		{
			myButton.onClick.Invoke();
			startAutoClick();
		});
		eventTrigger.triggers.Add(pointerDownEntry);

		EventTrigger.Entry pointerUpEntry = new EventTrigger.Entry
		{
			eventID = EventTriggerType.PointerUp
		};
		
		pointerUpEntry.callback.AddListener((d) =>
		{
			// The button is disabled for 0.01 s after release so the following pointer click does
			// not fire one more onClick.
			myButton.enabled = false;
			currentInterval = 0;
			StopAllCoroutines();
			DOVirtual.DelayedCall(0.01f, () =>
			{
				myButton.enabled = true;
			});
		});
		eventTrigger.triggers.Add(pointerUpEntry);
	}

	private void startAutoClick()
	{
		currentInterval = startInterval;
		StartCoroutine(autoClickRoutine());
	}

	private IEnumerator autoClickRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(currentInterval);
			myButton.onClick.Invoke();
			// With the default settings, the waits run 1, 0.75, 0.5625 and so on, until they
			// settle at 0.1 s.
			currentInterval = Mathf.Max(minInterval, currentInterval * 0.75f);
		}
	}
}
