/*
 * Mission for a generated map that carries map settings, a picture, an optional modifier event, an
 * optional adjuster and a list of required first-pass tiles. StartMission registers the modifier
 * event first, then runs the adjuster, and only then starts the next wave, so both take effect
 * before the wave begins.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapMission : IMission, IMapMission, INeedsOpenGateMission, IMapEventSpecifier, IFirstTileRequirementProvider
{
	private readonly string nameKey;

	public AbstractMissionAdjuster MissionAdjuster { get; }

	public AbstractGameEvent PickedModifierEvent { get; }

	public MissionMapSettings MapSettings { get; }

	public string NameKey => nameKey;

	public string Name => Loca.Get(NameKey);

	public string Description => string.Empty;

	public Sprite Picture { get; }

	public string MissionId { get; set; }

	public MapMission(string nameKey, MissionMapSettings mapSettings, Sprite picture, AbstractGameEvent abstractEvent, string id, AbstractMissionAdjuster beforeStartAdjuster, FirstPassTile tileToInject)
	{
		this.nameKey = nameKey;
		PickedModifierEvent = abstractEvent;
		MapSettings = mapSettings;
		Picture = picture;
		MissionId = id;
		MissionAdjuster = beforeStartAdjuster;
		// The list is always created, so RequiredTiles is empty rather than null when no tile is
		// injected.
		RequiredTiles = new List<FirstPassTile>();
		if (tileToInject != null)
		{
			RequiredTiles.Add(tileToInject);
		}
	}

	public void StartMission()
	{
		if (PickedModifierEvent != null)
		{
			GameObjectSingleton<GameEventManager>.Instance.AddEvent(PickedModifierEvent);
		}
		if (MissionAdjuster != null)
		{
			MissionAdjuster.Adjust();
		}
		RAGameManager.FindInstance().StartNextWave();
	}

	public List<FirstPassTile> RequiredTiles { get; }
}
