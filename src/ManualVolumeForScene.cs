/*
 * On Start, applies the inspector's music and effects volumes as an override through
 * VolumeManager. On destroy, restores the user's settings, so the override lasts only while this
 * object exists.
 */
using UnityEngine;

public class ManualVolumeForScene : MonoBehaviour
{
	[SerializeField]
	private float music;

	[SerializeField]
	private float effects;

	private VolumeManager volumeManager;

	private void Start()
	{
		this.volumeManager = GameObjectSingleton<VolumeManager>.Instance;
		this.volumeManager.SetOverrideVolumes(this.music, this.effects);
	}

	private void OnDestroy()
	{
		if (this.volumeManager != null)
		{
			this.volumeManager.RestoreUserSettings();
		}
	}
}
