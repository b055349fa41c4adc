/*
 * Runs the final wave through the factory. The final-wave mission asks for it (ActivateFinalWave)
 * while it starts the day; from then on the run's wave is the final one (FinalWaveActivated). When
 * that wave starts, the first room's event is loaded in the factory room nearest the truck. A key
 * lets the survivors open the room's door; once all of them went through it, the room is unloaded,
 * the key is used up, and the next room's event is loaded in the factory room nearest that door,
 * where the survivors come out again. The door of the last room is the final door: going through it
 * wins the final wave and the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

public class FinalWaveController : GameObjectSingleton<FinalWaveController>
{
    [SerializeField] private AbstractFactoryEventRoom[] rooms = new AbstractFactoryEventRoom[0];

    /// <summary>The wave from which the final wave is due; ProgressToFinalWave counts towards it.</summary>
    [SerializeField] private int finalWaveNumber = 30;

    private readonly HashSet<FactoryRoom> usedRoomInstances = new HashSet<FactoryRoom>();
    private AbstractFactoryEventRoom currentRoom;
    private RAGameManager gameManager;
    private bool activateFinalWave;
    private bool hasADoorKey;
    private bool won;

    protected override bool dontDestroyOnLoad => false;

    /// <summary>Set while the final-wave mission starts its day; setting it makes this run's wave the final one.</summary>
    public bool ActivateFinalWave
    {
        get => activateFinalWave;
        set
        {
            activateFinalWave = value;
            if (value)
            {
                FinalWaveActivated = true;
            }
        }
    }

    public bool FinalWaveActivated { get; private set; }

    /// <summary>The room the survivors are in: 0 for the first, the number of rooms once through the final door.</summary>
    public int RoomIndex { get; private set; }

    /// <summary>Where the survivors last came into a room.</summary>
    public Vector3 LastSpawnPoint { get; private set; }

    public bool HasADoorKey
    {
        get => hasADoorKey;
        set
        {
            hasADoorKey = value;
            OnDoorKeyStateUpdated?.Invoke(value);
        }
    }

    public bool DoorBeingUnlocked { get; set; }

    /// <summary>The survivors who went through the door and wait to come out in the next room.</summary>
    public List<CharacterBehaviour> HiddenCharacters { get; } = new List<CharacterBehaviour>();

    public event Action<bool> OnDoorKeyStateUpdated;

    public event Action<AbstractFactoryEventRoom> OnEventStarted;

    public bool IsFinaLWaveWon()
    {
        return won;
    }

    public float ProgressToFinalWave(int waveNum)
    {
        return finalWaveNumber <= 0 ? 1f : Mathf.Clamp01((float)waveNum / finalWaveNumber);
    }

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.WaveStarted += OnWaveStarted;
        }
    }

    protected override void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }

        base.OnDestroy();
    }

    private void OnWaveStarted(int wave)
    {
        if (!FinalWaveActivated)
        {
            return;
        }

        won = false;
        RoomIndex = 0;
        DoorBeingUnlocked = false;
        HasADoorKey = false;
        HiddenCharacters.Clear();
        usedRoomInstances.Clear();
        currentRoom = null;

        var truck = FindObjectOfType<SurvivorTruck>();
        LastSpawnPoint = truck != null ? truck.transform.position : transform.position;
        loadRoom(LastSpawnPoint);
    }

    /// <summary>Called when all survivors went through the door at doorPosition.</summary>
    public void ProgressToNextRoom(Vector3 doorPosition)
    {
        if (currentRoom != null)
        {
            currentRoom.UnloadRoom();
            currentRoom = null;
        }

        HasADoorKey = false;
        RoomIndex++;
        loadRoom(doorPosition);
    }

    /// <summary>Called when the survivors went through the final door: the final wave and the run are won.</summary>
    public void StartFinishSequence(FactoryDoor door)
    {
        if (won)
        {
            return;
        }

        won = true;
        RAGameManager.FindInstance().GameOver(true);
    }

    private void loadRoom(Vector3 nearPosition)
    {
        if (RoomIndex >= rooms.Length)
        {
            return;
        }

        var instance = FindObjectsOfType<FactoryRoom>()
            .Where(r => !usedRoomInstances.Contains(r))
            .OrderBy(r => Vector2.Distance(r.transform.position, nearPosition))
            .FirstOrDefault();
        if (instance == null)
        {
            Debug.LogWarning("No factory room left for final wave room " + RoomIndex);
            return;
        }

        usedRoomInstances.Add(instance);
        var room = rooms[RoomIndex];
        room.TileInstance = instance;
        currentRoom = room;
        if (RoomIndex > 0)
        {
            LastSpawnPoint = instance.SpawnPosition;
        }

        bool lastRoom = RoomIndex == rooms.Length - 1;
        foreach (var door in instance.GetComponentsInChildren<FactoryDoor>(true))
        {
            door.IsFinalDoor = lastRoom;
        }

        room.LoadRoom();
        placeHiddenCharacters();
        room.CharactersPlaced();

        if (room.Objectives != null)
        {
            var objectiveSystem = FindObjectOfType<MissionBasedObjectiveSysten>();
            if (objectiveSystem != null)
            {
                objectiveSystem.SetupObjectivesForDay(room.Objectives);
            }
        }

        OnEventStarted?.Invoke(room);
    }

    private void placeHiddenCharacters()
    {
        foreach (var character in HiddenCharacters)
        {
            if (character == null)
            {
                continue;
            }

            Vector3 position = PathfindingHelper.ClosestPosition(LastSpawnPoint + (Vector3)UnityEngine.Random.insideUnitCircle);
            var mover = character.GetComponent<AIPathDD>();
            if (mover != null)
            {
                mover.Teleport(position, true);
            }
            else
            {
                character.transform.position = position;
            }

            character.Show();
        }

        HiddenCharacters.Clear();
    }
}
