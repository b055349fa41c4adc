/*
 * Picks background music from the inspector arrays in response to RAGameManager wave, danger-time
 * and game-over events, boss registration and vending machine calls. Each time, it hands the
 * chosen array to MusicPlayer, which plays a random clip from it. After night starts, the static
 * overlay is added again on each later track change until the next wave clears nightTime. Once
 * game-over music plays, boss changes no longer switch tracks.
 */
using System.Collections.Generic;
using System.Linq;
using ZENRIVAN.Sound;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	[SerializeField]
	private float musicVolume = 0.2f;

	private RAGameManager gameManager;

	[SerializeField]
	private AudioClip[] gamePlayNormalMusic;

	[SerializeField]
	private AudioClip[] gameBaseMusic;

	[SerializeField]
	private AudioClip[] vendingMachineMusic;

	[SerializeField]
	private AudioClip[] bossMusic;

	[SerializeField]
	private AudioClip[] factoryMusic;

	[SerializeField]
	private AudioClip[] winMusic;

	[SerializeField]
	private AudioClip[] defeatMusic;

	private AudioClip songToRestore;

	private TutorialManager tutorial;

	private bool nightTime;

	private bool playingGameoverMusic;

	/// <summary>
	/// Duplicates are allowed, and Remove drops only one entry. A boss registered twice must
	/// therefore unregister twice before the normal music returns.
	/// </summary>
	private List<ForceMucicWhileAlive> activeBosses = new List<ForceMucicWhileAlive>();

	public void RegisterBoss(ForceMucicWhileAlive boss)
	{
		this.activeBosses.Add(boss);
		this.RefreshBossMusic();
	}

	public void UnregisterBoss(ForceMucicWhileAlive boss)
	{
		this.activeBosses.Remove(boss);
		this.RefreshBossMusic();
	}

	/// <summary>
	/// Plays boss music while any boss is registered and normal round music otherwise. Does nothing
	/// after game over.
	/// </summary>
	private void RefreshBossMusic()
	{
		if (this.playingGameoverMusic)
		{
			return;
		}
		if (this.activeBosses.Count > 0)
		{
			this.PlayBossMusic();
		}
		else
		{
			this.PlayRoundNormalMusic(0);
		}
	}

	private void Start()
	{
		this.gameManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<RAGameManager>();
		this.tutorial = GameObjectSingleton<TutorialManager>.Instance;
		// Base music starts before the events are hooked, so it plays even before the first wave
		// event.
		this.PlayBaseMusic(0);
		this.gameManager.WaveStarted += this.WaveStarted;
		this.gameManager.WaveWon += this.PlayBaseMusic;
		this.gameManager.DangerTimeStarted += this.PlayNightMusic;
		this.gameManager.GameFinished += this.PlayGameOverMusic;
		this.playingGameoverMusic = false;
	}

	private void OnDestroy()
	{
		if (this.gameManager != null)
		{
			this.gameManager.WaveStarted -= this.WaveStarted;
			this.gameManager.WaveWon -= this.PlayBaseMusic;
			this.gameManager.DangerTimeStarted -= this.PlayNightMusic;
			this.gameManager.GameFinished -= this.PlayGameOverMusic;
		}
	}

	/// <summary>
	/// Ignored during the tutorial's BusBreakdown step. Otherwise it clears nightTime, so later
	/// track changes skip the static.
	/// </summary>
	private void WaveStarted(int wave)
	{
		if (this.tutorial.Active && this.tutorial.currentState == TutorialState.BusBreakdown)
		{
			return;
		}
		this.nightTime = false;
		this.PlayRoundNormalMusic(0);
	}

	public void PlayTutorialMusic()
	{
		this.PlayRoundNormalMusic(0);
	}

	/// <summary>
	/// Factory music replaces the normal tracks once the final wave is activated. Both use the
	/// radio transition.
	/// </summary>
	public void PlayRoundNormalMusic(int wave)
	{
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		if (GameObjectSingleton<FinalWaveController>.Instance.FinalWaveActivated)
		{
			this.playMusicFromArray(this.factoryMusic, true);
		}
		else
		{
			this.playMusicFromArray(this.gamePlayNormalMusic, true);
		}
		if (this.nightTime)
		{
			this.SetStatic(true);
		}
	}

	public void PlayBossMusic()
	{
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		this.playMusicFromArray(this.bossMusic, false);
		if (this.nightTime)
		{
			this.SetStatic(true);
		}
	}

	public void PlayBaseMusic(int wave)
	{
		if (this.tutorial.Active && this.tutorial.currentState == TutorialState.BusBreakdown)
		{
			return;
		}
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		this.playMusicFromArray(this.gameBaseMusic, true);
	}

	/// <summary>
	/// Adds the static only once per night, and not instantly. Repeated calls are ignored until a
	/// wave start clears nightTime.
	/// </summary>
	public void PlayNightMusic()
	{
		if (this.nightTime)
		{
			return;
		}
		this.nightTime = true;
		GameObjectSingleton<MusicPlayer>.Instance.AddOverlayStatic(false);
	}

	public void SetStatic(bool instant)
	{
		GameObjectSingleton<MusicPlayer>.Instance.AddOverlayStatic(instant);
	}

	public void PlayVendingMachineMusic()
	{
		// Remembers the current song so FinishVendingMachineMusic can return to it.
		this.songToRestore = GameObjectSingleton<MusicPlayer>.Instance.CurrentSong;
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		this.playMusicFromArray(this.vendingMachineMusic, false);
		if (this.nightTime)
		{
			this.SetStatic(true);
		}
	}

	/// <summary>
	/// Replays the remembered song without the radio transition, then clears it, so a second call
	/// changes nothing.
	/// </summary>
	public void FinishVendingMachineMusic()
	{
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		if (this.songToRestore != null)
		{
			this.playMusicFromArray(new AudioClip[]
			{
				this.songToRestore
			}, false);
		}
		if (this.nightTime)
		{
			this.SetStatic(true);
		}
		this.songToRestore = null;
	}

	public void PlayGameOverMusic(bool win)
	{
		// Makes RefreshBossMusic ignore later boss changes. Only Start resets this flag.
		this.playingGameoverMusic = true;
		GameObjectSingleton<MusicPlayer>.Instance.GlobalVolume = this.musicVolume;
		this.playMusicFromArray(win ? this.winMusic : this.defeatMusic, false);
	}

	public void playMusicFromArray(AudioClip[] possibleMusic, bool radioTransition)
	{
		GameObjectSingleton<MusicPlayer>.Instance.SetRandomSong(possibleMusic.ToList<AudioClip>(), 1f, radioTransition, false);
	}
}
