using ZENRIVAN.Sound;
using UnityEngine;

public class SetSongPitch : MonoBehaviour
{
	[SerializeField]
	private float pitch = 1f;

	private void Start()
	{
		MusicPlayer instance = GameObjectSingleton<MusicPlayer>.Instance;
		instance.SetPitch(instance.CurrentSong, this.pitch, 0.25f);
	}
}
