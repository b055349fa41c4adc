/*
 * Scene-bound singleton that turns the run's living characters into survivor objects and tracks
 * which are still in the team. SpawnSurvivors runs whenever a wave is prepared. It keeps
 * characters already in the scene, instantiates the missing ones, places everyone at random spawn
 * points and watches their damage. A survivor that becomes completely damaged leaves
 * AliveSurvivorsInTeam. Here that array is replaced with a new one rather than changed in place,
 * so arrays handed out earlier keep their contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class SurvivorManager : GameObjectSingleton<SurvivorManager>
{
    public static int MaximumSurvivors = 9;

    [SerializeField]
    private GameObject characterPrefab;

    [SerializeField]
    private Transform[] spawnpoints;

    protected override bool dontDestroyOnLoad
    {
        get { return false; }
    }

    /// <summary>
    /// Starts as an empty array, so readers before the first spawn never get null.
    /// </summary>
    public CharacterBehaviour[] AliveSurvivorsInTeam { get; set; } = new CharacterBehaviour[0];

    public event Action<CharacterBehaviour> SurvivorAdded;
    public event Action<IEnumerable<CharacterBehaviour>> FinishedSpawning;

    private void Start()
    {
        RAGameManager gameManager = RAGameManager.FindInstance();
        if (gameManager)
        {
            gameManager.BeginPrepareWave += InstanceOnWaveStarted;
        }
    }

    public CharacterBehaviour BehaviourForCharacter(Character c)
    {
        return AliveSurvivorsInTeam.FirstOrDefault(s => s.Character == c);
    }

    private void InstanceOnWaveStarted(int i)
    {
        SpawnSurvivors();
    }

    public CharacterBehaviour SpawnSpecificSurvivorAtPosition(Character character, Vector3 position)
    {
        // spawnCharacter places it at a random spawn point first; the given position then
        // overrides that.
        var generatedSurvivor = spawnCharacter(character);
        generatedSurvivor.transform.position = position;
        generatedSurvivor.ReceivedDamage += OnCharReceivedDamage;
        var list = AliveSurvivorsInTeam.ToList();
        list.Add(generatedSurvivor);
        AliveSurvivorsInTeam = list.ToArray();
        // Raises both events, so listeners that only handle full spawns also learn of this single
        // addition.
        SurvivorAdded?.Invoke(generatedSurvivor);
        FinishedSpawning?.Invoke(AliveSurvivorsInTeam);
        return generatedSurvivor;
    }

    public void SpawnSurvivors()
    {
        Character[] aliveCharacters = RunStateFactory.Instance.Characters.Where(c => !c.Stats.IsDead).ToArray();

        // FindObjectsOfTypeAll also returns inactive objects and assets; the loaded-scene filter
        // keeps only scene instances. Every such character object stays in the team list, and a
        // run character already present is not spawned twice.
        CharacterBehaviour[] charsInScene = Resources.FindObjectsOfTypeAll<CharacterBehaviour>().Where(c => c.gameObject.scene.isLoaded).ToArray();
        List<CharacterBehaviour> allCharacters = new List<CharacterBehaviour>(charsInScene);
        foreach (var character in aliveCharacters)
        {
            if (charsInScene.Any(c => c.Character == character)) continue;
            var generatedSurvivor = spawnCharacter(character);
            allCharacters.Add(generatedSurvivor);
            SurvivorAdded?.Invoke(generatedSurvivor);
            
        }
        AliveSurvivorsInTeam = allCharacters.ToArray();

        foreach (var survivor in AliveSurvivorsInTeam)
        {

            GameObject tempCharacter = survivor.gameObject;
            positionCharacter(tempCharacter);
            // Removing before adding leaves one subscription per survivor across the repeated
            // per-wave calls.
            survivor.ReceivedDamage -= OnCharReceivedDamage;
            survivor.ReceivedDamage += OnCharReceivedDamage;
        }

        
        // Listeners get the full team after any SurvivorAdded events for new survivors.
        FinishedSpawning?.Invoke(AliveSurvivorsInTeam);
    }

    private CharacterBehaviour spawnCharacter(Character character)
    {
        var newChar = GameObject.Instantiate(characterPrefab);
        positionCharacter(newChar);
        CharacterBehaviour tempBehaviour = newChar.GetComponent<CharacterBehaviour>();

        tempBehaviour.AssignCharacter(character);
        return tempBehaviour;
    }

    private void OnCharReceivedDamage(IDamagable character, Damage damage)
    {
        // Only a completely damaged survivor leaves the team; its handler is removed so later hits
        // do not run this again.
        if (!character.IsCompletelyDamaged)
        {
            return;
        }
        
        character.ReceivedDamage -= OnCharReceivedDamage;
        var list = new List<CharacterBehaviour>(AliveSurvivorsInTeam);
        list.Remove(character as CharacterBehaviour);
        AliveSurvivorsInTeam = list.ToArray();
    }

    private void positionCharacter(GameObject tempCharacter)
    {
        // Integer Random.Range excludes the upper bound, giving 0..Length-1; several survivors may
        // share a spawn point.
        Transform spawnpoint = spawnpoints[UnityEngine.Random.Range(0, spawnpoints.Length)];
        tempCharacter.transform.SetPositionAndRotation(spawnpoint.position, Quaternion.identity);
    }
}
