/*
 * Plays sounds through the shared sound spawner: PlaySounds plays every configured sound in array
 * order, and PlaySound plays a single one passed in.
 */
using UnityEngine;

public class PlayVariableSounds : MonoBehaviour
{
    [SerializeField]
    private VariableSound[] SoundsToPlay;

    public void PlaySounds()
    {
        foreach (VariableSound sound in SoundsToPlay)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(sound);
        }
    }

    public void PlaySound(VariableSound sound)
    {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(sound);
    }
}
