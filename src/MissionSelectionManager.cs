/*
 * Builds the missions offered for a wave. AvailableMissionsForWave seeds a generator with the run
 * seed plus the wave number, so the same run and wave reproduce the same draws. It fills
 * NumberOfMissions slots, optionally giving the first slot to the extra mission, and draws random
 * generators from the pool that getMissionTypesForDay builds: tutorial, event, or regular plus
 * default. When enough map pieces exist, it appends the final-wave mission. The result is stored
 * so SelectedMission can record its index.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class MissionSelectionManager : ScriptableObject
{
    /// <summary>
    /// Outside the tutorial, AdditionalMissionNumber is added to this count; during the tutorial,
    /// numberOfTutorialMissions is used instead.
    /// </summary>
    [SerializeField] private int numberOfMissions = 3;
    [SerializeField] private int numberOfTutorialMissions = 2;

    [SerializeField]
    private MapMissionGenerator[] defaultMissionGenerators;

    [SerializeField]
    private GenericEventMissionGenerator[] eventMissionGenerators;

    [SerializeField]
    private FinalWaveMissionGenerator finalMissionGenerator;
   
    [SerializeField]
    private MapPieceManager mapPieceManager;
    
    [SerializeField]
    private MapMissionGenerator[] regularMissionGenerators;

    [SerializeField]
    private MapMissionGenerator[] firstTutorialMissionGenerators;
    
    [SerializeField]
    private MapMissionGenerator[] secondTutorialMissionGenerators;

    /// <summary>
    /// Holds the last result of AvailableMissionsForWave. SelectedMission looks up indices in it,
    /// so it must be set before a non-null selection.
    /// </summary>
    private IMission[] _generatedMissions;

    private IMission _selectedMission;
    
    public int AdditionalMissionNumber;

    public MapMissionGenerator[] RegularMissionGenerators => regularMissionGenerators;

    public GenericEventMissionGenerator[] EventMissionGenerators => eventMissionGenerators;

    public FinalWaveMissionGenerator FinalMissionGenerator => finalMissionGenerator;

    /// <summary>
    /// Builds a new list on each read, in this order: event, regular, default, then final
    /// generators.
    /// </summary>
    public List<IMissionGenerator> GetAllGenerators
    {
        get
        {
            var list = new List<IMissionGenerator>(EventMissionGenerators);
            list.AddRange(RegularMissionGenerators);
            list.AddRange(DefaultMissionGenerators);
            list.Add(FinalMissionGenerator);
            return list;
        }
    }

    /// <summary>
    /// The setter writes only the base count, so setting 3 with AdditionalMissionNumber 1 reads
    /// back as 4 outside the tutorial.
    /// </summary>
    public int NumberOfMissions
    {
        get { return GameObjectSingleton<TutorialManager>.Instance.Active ? numberOfTutorialMissions : numberOfMissions + AdditionalMissionNumber; }
        set { numberOfMissions = value; }
    }

    public IMission SelectedMission
    {
        get { return _selectedMission; }
        set
        {
            _selectedMission = value;
            // -1 when the value is null or not part of the generated array.
            SelectedMissionIndex = value != null ? System.Array.IndexOf(_generatedMissions, _selectedMission) : -1;
        }
    }
   
    public int SelectedMissionIndex { get; private set; }

    public MapMissionGenerator[] DefaultMissionGenerators => defaultMissionGenerators;

    public IMission[] AvailableMissionsForWave(int waveNum)
    {
        // Example: run seed 100 with wave 4 gives seed 104, and generating wave 4 again repeats
        // the same offers.
        var randomGenerator = new Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + waveNum);
        var chosenMissions = new List<IMission>();

        var usedMissionTypes = new List<IMissionGenerator>();
        var finalWaveManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FinalWaveController>();
        var extraMission = FindObjectOfType<ExtraMissionManager>();
        var progress = finalWaveManager.ProgressToFinalWave(waveNum);
        var numberOfMissions = NumberOfMissions;
        var day = waveNum;
        // Event choice is possible only outside the tutorial. It switches the pool to event
        // generators and suppresses both the extra mission and the final-wave mission.
        var eventChoice = !GameObjectSingleton<TutorialManager>.Instance.Active && RunStateFactory.Instance.HasEventChoice;

        for (var index = 0; index < numberOfMissions; index++)
        {
            // The first slot can go to the extra mission, whose generator is looked up by id among
            // the regular generators and called with a fixed day of 15. If no generator matches or
            // it returns null, the slot falls through to the normal pick.
            if (index == 0 && extraMission.CurrentExtraMissionId != string.Empty && !eventChoice)
            {
                var mapGen = RegularMissionGenerators.FirstOrDefault(t => t.MissionId == extraMission.CurrentExtraMissionId);
                if (mapGen != null)
                {
                    var mission = mapGen.GenerateMission(randomGenerator, 15, progress, chosenMissions.ToArray());
                    if (mission != null)
                    {
                        chosenMissions.Add(mission);
                        // The extra mission's generator is not added to usedMissionTypes, so later
                        // slots can draw it again.
                        continue;
                    }
                }
            }

            var missionTypes = getMissionTypesForDay(usedMissionTypes, eventChoice);
            var possibilityCount = missionTypes.Count;

            // An empty pool skips the slot without a retry, so the result can be shorter than
            // numberOfMissions.
            if (possibilityCount == 0)
                continue;
            
            var missionType = missionTypes[randomGenerator.Next(0, possibilityCount)];
            // A generator is marked as used even when its mission fails. For regular and event
            // pools this removes it from later picks, while default generators stay available.
            // Example: with two regular generators that both return null, the third attempt finds
            // an empty pool and the slot is dropped.
            usedMissionTypes.Add(missionType);
            var mission2 = missionType.GenerateMission(randomGenerator, day, progress,
                chosenMissions.ToArray());
            bool decrease = true;
            if (mission2 != null)
            {
                // A lockable mission counts only if Activatable; otherwise it is treated like a
                // null result.
                if (!(mission2 is ILockableMission lockableMission) || lockableMission.Activatable)
                {
                    chosenMissions.Add(mission2);
                    decrease = false;
                }
            }

            // Decrementing before the loop increments makes the same slot be retried with a fresh
            // pick.
            if(decrease)
                index--;
        }

        // The final-wave mission is added beyond numberOfMissions, so three regular slots produce
        // four entries.
        if (mapPieceManager.HasEnoughPieces && !eventChoice)
        {
            var finalWaveMission = finalMissionGenerator.GenerateMission(randomGenerator, day, progress,
                chosenMissions.ToArray());
            chosenMissions.Add(finalWaveMission);
        }

        _generatedMissions = chosenMissions.ToArray();

        return _generatedMissions;
    }


    /// <summary>
    /// The tutorial states Intro and FirstMap, and SecondBase and SecondMap, return their fixed
    /// sets, which are not filtered by used generators. Any other tutorial state falls through to
    /// the normal pools.
    /// </summary>
    private List<IMissionGenerator> getMissionTypesForDay(List<IMissionGenerator> usedMissionGenerators,
        bool useEvent)
    {
        var chosenGenerators = new List<IMissionGenerator>();
        var tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
        if (tutorialManager.Active)
        {
            if (tutorialManager.currentState == TutorialState.Intro ||
                tutorialManager.currentState == TutorialState.FirstMap)
            {
                chosenGenerators.AddRange(firstTutorialMissionGenerators);
                return chosenGenerators;
            }

            if (tutorialManager.currentState == TutorialState.SecondBase ||
                tutorialManager.currentState == TutorialState.SecondMap)
            {
                chosenGenerators.AddRange(secondTutorialMissionGenerators);
                return chosenGenerators;
            }
        }

        if (useEvent)
        {
            chosenGenerators.AddRange(FetchEventMissionGenerators(usedMissionGenerators));
        }
        else
        {
            // Used regular generators are removed, while default generators are appended
            // unfiltered, so they can fill any slot.
            var possGen = regularMissionGenerators.Except(usedMissionGenerators).ToList();
            possGen.AddRange(DefaultMissionGenerators);
            chosenGenerators.AddRange(possGen);
        }


        return chosenGenerators;
    }

    private IEnumerable<IMissionGenerator> FetchEventMissionGenerators(
        IEnumerable<IMissionGenerator> usedMissionGenerators)
    {
        // Map pieces map to tiers as follows: 1 gives tier 1, 2 or 3 give tier 2, and any other
        // count, including 0, gives tier 3.
        var tier = mapPieceManager.CurrentPieces switch { 1 => 1, 2 => 2, 3 => 2, _ => 3 };
        // Except yields IMissionGenerator, so OfType restores access to Tier before filtering.
        return eventMissionGenerators.Except(usedMissionGenerators).OfType<GenericEventMissionGenerator>().Where(t => t.Tier == tier);
    }

}
