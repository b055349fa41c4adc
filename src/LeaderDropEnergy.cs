/*
 * Character boost that, while active, repeats a delayed call every timeBetweenDrops seconds and
 * spawns prefabs at the character's position, but only while a wave is running.
 */
using DG.Tweening;
using UnityEngine;

public class LeaderDropEnergy : AbstractCharacterBoostEffect
{
    [SerializeField] private GameObject[] prefab;

    [SerializeField] private float timeBetweenDrops;
    [SerializeField] private string description;

    /// <summary>
    /// These fields live on the shared asset, so a second activation replaces the stored character
    /// and the stored tween reference.
    /// </summary>
    private CharacterBehaviour myCharacter;

    private Tween dropTween;
    private RAGameManager gameManager;
    
    public override string Description
    {
        get
        {
            // The drop interval fills the first placeholder of the localized description.
            var amounts = new string[] {timeBetweenDrops.ToString()};
            return string.Format(Loca.Get(description), amounts);
        }
    }

    public override void ActivateBoostForCharacter(CharacterBehaviour character)
    {
        myCharacter = character;
        gameManager = RAGameManager.FindInstance();
        StartDropping();
    }

    private void StartDropping()
    {
        // SetLoops(-1) repeats the delay until the tween is killed; a tick that falls outside a
        // running wave is skipped, not postponed.
        dropTween = DOVirtual.DelayedCall(timeBetweenDrops, () =>
        {
            if (!gameManager.WaveInfo.IsWaveRunning)
            {
                return;
            }

            // Uses the character's position at the moment of the tick, so the drops follow the
            // character.
            SpawnPrefabsInRadius.SpawnPrefabs(
                myCharacter.Position,
                1,
                prefab,
                3f,
                false);
        }).SetLoops(-1);
    }

    public override void DisableBoostForCharacter(CharacterBehaviour character)
    {
        StopDropping();
    }

    private void StopDropping()
    {
        // Kill(false) stops the loop without completing it, so no pending callback runs.
        dropTween.Kill(false);
    }
}
