/*
 * Mission that starts the final wave on an insane-threat, low-loot, normal-size map built from the
 * seed it was given. StartMission sets FinalWaveController's ActivateFinalWave flag, starts the
 * next wave and clears the flag again, so the flag is set only while StartNextWave runs.
 * Activatable depends on the current wave number.
 */
using UnityEngine;

public class FinalWaveMission : IMission, IMapMission, INeedsOpenGateMission, ILockableMission
{
	private int seed;

	private readonly int minAvailableWave;

	public MissionMapSettings MapSettings => new MissionMapSettings
	{
		threatLevel = MapThreatLevel.INSANE,
		lootNiveu = MapLootNiveu.LOW,
		size = MapSize.NORMAL,
		seed = seed
	};

	public string NameKey => "mission/final_title";

	public string Name => Loca.Get(NameKey);

	public string Description => Loca.Get("mission/final_mission_description");

	public Sprite Picture { get; }

	public string MissionId { get; set; }

	public FinalWaveMission(int _minAvailableWave, int seed, Sprite picture, string id)
	{
		this.seed = seed;
		minAvailableWave = _minAvailableWave;
		Picture = picture;
		MissionId = id;
	}

	public void StartMission()
	{
		GameObjectSingleton<FinalWaveController>.Instance.ActivateFinalWave = true;
		RAGameManager.FindInstance().StartNextWave();
		GameObjectSingleton<FinalWaveController>.Instance.ActivateFinalWave = false;
	}

	/// <summary>
	/// Example: with minAvailableWave 10, the mission becomes activatable from wave 10 onward.
	/// </summary>
	public bool Activatable => RAGameManager.FindInstance().WaveInfo.WaveNumber >= minAvailableWave;
}
