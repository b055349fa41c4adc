/*
 * Shows a glyph only while a wave runs and currency loot lies under the screen centre. A coroutine
 * started on enable polls this every refreshDelay seconds and is stopped on disable.
 */
using System.Collections;
using UnityEngine;

public class ContextLootGlyphFeedback : MonoBehaviour
{
	[SerializeField]
	private GameObject glyph;

	[SerializeField]
	private float refreshDelay = 0.15f;

	private CurrencyLooter looter;

	private RAGameManager gameManager;

	/// <summary>
	/// Starts true so that the first false assignment passes the setter's change check and actually
	/// hides the glyph.
	/// </summary>
	private bool glyphIsShown = true;

	private Camera cam;

	public bool GlyphIsShown
	{
		get
		{
			return glyphIsShown;
		}
		set
		{
			if (glyphIsShown != value)
			{
				glyphIsShown = value;
				glyph.SetActive(glyphIsShown);
			}
		}
	}

	private void OnEnable()
	{
		cam = Camera.main;
		looter = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CurrencyLooter>();
		gameManager = RAGameManager.FindInstance();
		StartCoroutine(UpdateRoutine());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator UpdateRoutine()
	{
		WaitForSeconds wait = new WaitForSeconds(refreshDelay);
		while (true)
		{
			if (!gameManager.WaveInfo.IsWaveRunning)
			{
				GlyphIsShown = false;
			}
			else
			{
				// Converts the screen centre to world space and asks the looter for loot there;
				// any hit shows the glyph.
				GlyphIsShown = looter.LootAtPosition(cam.ScreenToWorldPoint(WorldMouseClicker.ScreenCenterPosition(0f))).Length > 0;
			}
			yield return wait;
		}
	}
}
