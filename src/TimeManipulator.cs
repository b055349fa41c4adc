/*
 * Sets game speed from three toggles: 1x turns the camera VHS filter off, while 2x and 4x turn it
 * on with their own settings. Winning a wave, finishing the game or destroying this object resets
 * the time scale to 1 and switches the 1x toggle on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManipulator : MonoBehaviour
{
	private CameraFilterPack_TV_VHS filter;

	private RAGameManager manager;

	[SerializeField]
	private Toggle speed1XToggle;

	[SerializeField]
	private Toggle speed2XToggle;

	[SerializeField]
	private Toggle speed4XToggle;

	private void Start()
	{
		manager = RAGameManager.FindInstance();
		if (manager != null)
		{
			manager.WaveWonBegin += OnWaveWon;
			manager.GameFinished += OnGameFinished;
		}
		filter = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();
		setupButtons();
	}

	private void OnWaveWon(int i)
	{
		resetTimeScale();
	}

	private void OnDestroy()
	{
		// Unsubscribing and the reset happen only when Start found a manager.
		if (!(manager == null))
		{
			manager.WaveWonBegin -= OnWaveWon;
			manager.GameFinished -= OnGameFinished;
			resetTimeScale();
		}
	}

	private void OnGameFinished(bool win)
	{
		resetTimeScale();
	}

	private void toggleFilter(bool state)
	{
		filter.enabled = state;
	}

	private void setupButtons()
	{
		speed1XToggle.onValueChanged.AddListener(delegate(bool value)
		{
			// Only the call with value true acts, so a toggle being switched off changes nothing.
			if (value)
			{
				ChangeTimeScale(1f);
				toggleFilter(state: false);
			}
		});
		speed2XToggle.onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
			{
				ChangeTimeScale(2f);
				toggleFilter(state: true);
				filter.Cryptage = 256f;
				filter.WhiteParasite = 0f;
			}
		});
		speed4XToggle.onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
			{
				ChangeTimeScale(4f);
				toggleFilter(state: true);
				filter.Cryptage = 240f;
				filter.WhiteParasite = 0.07f;
			}
		});
	}

	private void resetTimeScale()
	{
		Time.timeScale = 1f;
		// When 1x was off, setting isOn fires its listener, which also turns the filter off.
		speed1XToggle.isOn = true;
	}

	public void ChangeTimeScale(float timescale)
	{
		// Speed changes apply only while time runs; at scale 0 the request is dropped, so picking
		// 4x while paused leaves the scale at 0.
		if (Time.timeScale > 0f)
		{
			Time.timeScale = timescale;
		}
	}
}
