/*
 * Event mission that spawns a survivor prefab at the scene's SurvivorSpawnEventLocation after the
 * loading screen, then reacts to its SurvivorSpawnLoot raising SpawnedSurvivor. On spawn, the
 * survivor starts sprinting with a 1.5 speed-factor buff and the gate opens. After 0.1 s its rank
 * is raised silently by survivorLevel and the handler is detached. WaitToBeInBase polls every 0.5
 * s until the survivor's x reaches the base entrance. It then removes the buff, closes the gate
 * and marks the event finished. Activatable requires space in the team.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class FindSurvivorMission : GenericEventMission, ILockableMission
{
    private readonly GameObject survivorPrefab;
    private int amountToGive;
    private readonly string locaDescription;
    private readonly string name;
    private readonly int survivorLevel;
    private readonly Transform targetPoint;
    private readonly GateController Gate;



    public FindSurvivorMission(GameObject survivor, Sprite picture, Transform baseEntrance, GateController gate, int level, string locaName, string locaDesc, string id )
    {
        survivorPrefab = survivor;
        Picture = picture;
        survivorLevel = level;
        locaDescription = locaDesc;
        name = locaName;
        MissionId = id;
        targetPoint = baseEntrance;
        Gate = gate;
    }

    public override string NameKey => name;

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }
    
    /// <summary>
    /// Offered only while the alive team is below SurvivorManager.MaximumSurvivors; for example,
    /// with a maximum of 4, a team of 3 passes and a team of 4 blocks it.
    /// </summary>
    public bool Activatable =>
        GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length <
        SurvivorManager.MaximumSurvivors;
    
    
    public override void StartMission()
    {
        Action spawnSurvivor = () =>
        {
            var spawnPoint = Object.FindObjectOfType<SurvivorSpawnEventLocation>();
            var instantiate = Object.Instantiate(survivorPrefab, spawnPoint.transform.position, Quaternion.identity);
            // The subscription lets the mission react when the spawned loot produces its survivor;
            // levelUpAfterSpawn removes it again.
            instantiate.GetComponentInChildren<SurvivorSpawnLoot>().SpawnedSurvivor += OnSurvivorSpawned;
        };

        DoAfterLoadingScreen(spawnSurvivor);
    }

    /// <summary>
    /// Sprinting starts first, which also starts the arrival polling; then the level-up is
    /// scheduled and the gate opens at once.
    /// </summary>
    private void OnSurvivorSpawned(CharacterBehaviour obj, SurvivorSpawnLoot spawnLoot)
    {
        ActivateSprinting(obj);
        levelUpAfterSpawn(obj,spawnLoot);
        Gate.SetGateOpen(true, false);
    }

    /// <summary>
    /// Levels are applied 0.1 s after the spawn event rather than inside it. The unsubscribe
    /// happens in the same delayed call, so the handler stays attached during that interval.
    /// </summary>
    private void levelUpAfterSpawn(CharacterBehaviour obj, SurvivorSpawnLoot spawnLoot)
    {
        DOVirtual.DelayedCall(0.1f, () =>
        {
            var characterRank = obj.GetComponentInChildren<CharacterRank>();
            for (var i = 0; i < survivorLevel; i++)
            {
                characterRank.IncreaseLevelWithoutEffect();
            }

            spawnLoot.SpawnedSurvivor -= OnSurvivorSpawned;
        });

    }

    private void ActivateSprinting(CharacterBehaviour character)
    {
        character.IsRunning = true;
        // The buff is keyed by this mission instance, so StopSprinting removes exactly this entry.
        character.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 1.5f);

        WaitToBeInBase(character);
    }

    /// <summary>
    /// Arrival is judged only on the x axis. For example, with the entrance at x 10, a survivor at
    /// x 8 is checked again in 0.5 s, while one at x 10 or more ends the wait.
    /// </summary>
    private void WaitToBeInBase(CharacterBehaviour character)
    {
        if (character.transform.position.x < targetPoint.position.x)
        {
            DOVirtual.DelayedCall(0.5f, () => WaitToBeInBase(character));
            return;
        }

        StopSprinting(character);
        
        // The gate closes only after arrival, which pairs with the opening in OnSurvivorSpawned.
        Gate.SetGateOpen(false, false);

        RAGameManager.FindInstance().MarkEventFinished();
    }
    
    private void StopSprinting(CharacterBehaviour character)
    {
        character.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
        character.IsRunning = false;
    }
}
