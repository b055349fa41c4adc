/*
 * Invokes RareMissionChange on Start, and on any later call to CheckRareModification, only when
 * the selected mission is an IMapMission with a rare map.
 */
using UnityEngine;
using UnityEngine.Events;

public class RareMissionModifier : MonoBehaviour
{
	[SerializeField]
	private MissionSelectionManager missionManager;
	public UnityEvent RareMissionChange;

	private void Start()
	{
		CheckRareModification();
	}

	public void CheckRareModification()
	{
		var currentMission = missionManager.SelectedMission as IMapMission;
		if (currentMission != null && currentMission.MapSettings.isRare) 
		{
			RareMissionChange.Invoke();
		} 
	}
}
