/*
 * Drives the survivor truck between a base position and a map position and moves survivors into
 * and out of it. Each trip takes two calls: StartMovingToMap or StartMovingToBase reverses the
 * truck with the driving sound on, then ArriveAtMap or ArriveAtBase drives it forward to its stop.
 * moveTruck runs the DOTween move for all four calls and turns the contact-damage object on while
 * the truck moves. RecallSurvivors sends survivors back through an ArrivalConditionChecker added
 * at runtime, and wins the wave once they have arrived. Events report each stage to listeners such
 * as SurvivorTruckAnimation.
 */
using System;
using System.Linq;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SurvivorTruck : MonoBehaviour
{
    public event Action OnArrivedAtBase;

    public event Action OnLeavingBase;

    public event Action OnLeavingMap;

    public event Action<Transform> OnCharacterShown;

    public event Action OnStartedUnloadingCharacters;

    public event Action<Vector3> OnStartedDriving;

    public event Action<bool> OnEngineRunningChanged;

    public event Action<Vector3> OnAppearedOnMap;

    public event Action OnStartedRecalling;

    /// <summary>
    /// Driving loop: it plays when a trip leg starts and is paused when the truck arrives at the
    /// map or the base.
    /// </summary>
    [SerializeField]
    private AudioSource audio;
    /// <summary>
    /// Length of base legs in world units; spawn also uses it to offset the survivor spawn child
    /// when the truck is on the map.
    /// </summary>
    [SerializeField]
    private float baseMoveDistance;
    [SerializeField]
    private float baseTransitionTime = 4.5f;
    /// <summary>
    /// Cached in Start from truckBaseStartPoint, so SpawnInBase places the truck back on that spot.
    /// </summary>
    private Vector3 baseSpawnPoint;
    [SerializeField]
    float characterJumpDelay = 0.2f;
    [SerializeField]
    float characterJumpHeight = 3.0f;
    [SerializeField]
    float characterJumpTime = 0.5f;
    /// <summary>
    /// Alive team survivors, set in Start and replaced each time SurvivorManager raises
    /// FinishedSpawning; null before Start.
    /// </summary>
    private CharacterBehaviour[] characters;
    [SerializeField]
    private GraphUpdateManager graphManager;
    [SerializeField]
    private VariableSound doorCloseSound;
    [SerializeField] 
    private float mapMoveDistance;
    [SerializeField]
    private float mapTransitionTime = 3f;
    public float MapMoveDistance => mapMoveDistance;
    private Transform trans;
    [SerializeField]
    private Transform truckBaseStartPoint;
    [HideInInspector]
    public Transform truckMapStartPoint;
    /// <summary>
    /// Scales both the distance and the duration of reverse moves, so a reverse leg keeps the speed
    /// of a forward leg of the same kind.
    /// </summary>
    [SerializeField]
    private float reverseDistanceFactor;
    /// <summary>
    /// Forward direction; spawn overwrites it with the chosen start point's up axis, and reverse
    /// moves negate it.
    /// </summary>
    [SerializeField]
    private Vector3 drivingVector;
    /// <summary>
    /// Added to a reverse move's duration to time its callback, so that callback can come before or
    /// after the move ends, depending on the sign.
    /// </summary>
    [SerializeField]
    private float reverseCallbackTimeOffset;
    /// <summary>
    /// Ground marker that bounds the recall area; it stays at zero scale until a recall starts.
    /// </summary>
    [SerializeField]
    private Transform returnBoundRepresentation;
    private BusContactDamage contactDamage;
    private ArrivalConditionChecker arrivalConditionChecker;
    private TruckCooldownMarker[] cooldownMarkers;
    public bool IsRecalling { get; private set; }
    public Transform TruckMapStartPoint => truckMapStartPoint;

    private void Awake()
    {
        this.trans = transform;
        returnBoundRepresentation.localScale = Vector3.zero;
    }

    private void Start()
    {
        // Added at runtime and set to work with FleeToBaseHandler; RecallSurvivors depends on this
        // component.
        this.arrivalConditionChecker = gameObject.AddComponent<ArrivalConditionChecker>();
        this.arrivalConditionChecker.HandlerType = typeof(FleeToBaseHandler);

        this.baseSpawnPoint = this.truckBaseStartPoint.position;
        this.contactDamage = GetComponentInChildren<BusContactDamage>();

        // Subscribes for later spawns and registers the current team now, so characters is set
        // even if spawning has already finished.
        GameObjectSingleton<SurvivorManager>.Instance.FinishedSpawning += this.registerSurvivors;
        this.registerSurvivors(GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam);

        // Lets listeners such as SurvivorTruckAnimation set their first facing from the serialized
        // driving vector.
        OnStartedDriving?.Invoke(this.drivingVector);
        // Passing true includes inactive markers; StopCooldown and ArriveAtMap later act only on
        // those that are active in the hierarchy.
        cooldownMarkers = GetComponentsInChildren<TruckCooldownMarker>(true);
        foreach (var m in cooldownMarkers)
        {
            m.StopEmit();
        }
    }

    private void registerSurvivors(System.Collections.Generic.IEnumerable<CharacterBehaviour> survivors)
    {
        // ToArray copies the sequence, so later changes to the source don't change which survivors
        // get loaded.
        this.characters = survivors.ToArray();
    }

    /// <summary>Sends the survivors back to the truck</summary>
    /// <param name="autoReturn">Whether this is cause by automatic return</param>
    public void RecallSurvivors(bool autoReturn = false)
    {
        this.arrivalConditionChecker.SendAllSurvivorsToDestination(autoReturn);
        // FinishedSurvivorRecall runs once the arrival condition holds; it clears IsRecalling and
        // wins the wave.
        this.arrivalConditionChecker.CheckArrivalCondition(this.FinishedSurvivorRecall);
        OnStartedRecalling?.Invoke();
        this.IsRecalling = true;

        // Ground representation that bounds the survivors
        this.startGroundRepresentation();
        // The engine animation and the running sound start only when those children exist.
        var t = GetComponentInChildren<SurvivorTruckAnimation>();
        if (t != null)
        {
            t.EngineRunning = true;
        }
        GetComponentInChildren<StartingSound>()?.RunEngine();
    }

    private void FinishedSurvivorRecall()
    {
        this.PlayDoorSound();
        SquadRegroupToken.FindAndDeactivate();
        stopGroundRepresentation();
        RAGameManager.FindInstance().WinWave();
        // IsRecalling stays true until WinWave has returned.
        IsRecalling = false;
    }

    public void StopCooldown()
    {
        foreach (var m in cooldownMarkers)
        {
            // Only markers active in the hierarchy are stopped; inactive ones are left as they
            // are.
            if (m.gameObject.activeInHierarchy)
            {
                m.StopEmit();
            }
        }
    }
    /// <summary>Starts a ground representation for collecting survivors</summary>
    private void startGroundRepresentation()
    {
        returnBoundRepresentation.localScale = Vector3.zero;
        returnBoundRepresentation.gameObject.SetActive(true);
        // Grows the marker to full size, then starts an endless yoyo between scale 1 and 1.1 as a
        // pulse.
        returnBoundRepresentation.DOScale(1f, 0.5f).SetEase(Ease.OutQuart).OnComplete(() => {
            returnBoundRepresentation.DOScale(1.1f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        });
    }

    /// <summary>Stops the ground representation when all survivors are inside</summary>
    private void stopGroundRepresentation()
    {
        // Killing first removes the looping pulse, which would otherwise keep running against the
        // shrink.
        returnBoundRepresentation.DOKill();
        returnBoundRepresentation.DOScale(0f, 0.5f).SetEase(Ease.OutQuart);
    }
    public void LoadInCharacters(System.Action loadInFinishedCallback = null)
    {
        // With no survivors registered the callback still fires right away, so the caller can go
        // on.
        if (this.characters == null)
        {
            loadInFinishedCallback?.Invoke();
            return;
        }
        // The !c.Equals(null) test also drops Unity objects that were destroyed but are still
        // referenced.
        CharacterBehaviour[] validCharacters = ((System.Collections.Generic.IEnumerable<CharacterBehaviour>)this.characters).Where(c => c != null && !c.Equals(null)).ToArray();
        Vector3 pos = this.trans.position;
        for (int i = 0; i < validCharacters.Length; ++i)
        {
            int index = i;
            var character = validCharacters[index];
            // Jumps are staggered by index; each character is hidden when its jump ends, or at
            // once if it was already invisible.
            this.CharacterJump(character, pos, index * this.characterJumpDelay, () => {
                character.Hide();
            });
        }
        // Waits (characters.Length - 1) delays plus one jump, for example 5 characters, a 0.2 s
        // delay and a 0.5 s jump give 4 × 0.2 + 0.5 = 1.3 s before the door sound and the
        // callback.
        DOVirtual.DelayedCall((characters.Length - 1) * characterJumpDelay + characterJumpTime, () => {
            this.PlayDoorSound();
            loadInFinishedCallback?.Invoke();
        }).SetUpdate(false);
    }
    public void LoadOutCharacters(System.Action loadOutFinishedCallback = null)
    {
        // Only characters whose own GameObject is active are unloaded.
        CharacterBehaviour[] validCharacters = ((System.Collections.Generic.IEnumerable<CharacterBehaviour>)this.characters).Where(c => c != null && c.gameObject.activeSelf).ToArray();
        for (int i = 0; i < validCharacters.Length; ++i)
        {
            int index = i;
            var character = validCharacters[index];
            // After its staggered delay each character is shown at the truck's position, then
            // jumps to what PathfindingHelper.ClosestPosition returns for that position plus a
            // random offset.
            DOVirtual.DelayedCall(index * this.characterJumpDelay, () => {
                character.Show();
                character.transform.position = this.trans.position;
            }).SetUpdate(false).OnComplete(() =>
            {
            CharacterJump(character, PathfindingHelper.ClosestPosition(character.transform.position + RandomExtension.RandomPointOnUnitCircle(2f)), 0f, null);
        });
        }
        DOVirtual.DelayedCall((characters.Length - 1) * characterJumpDelay + characterJumpTime, () => {
            this.PlayDoorSound();
            loadOutFinishedCallback?.Invoke();
        }).SetUpdate(false);

        // Raised right away, before any character has appeared.
        OnStartedUnloadingCharacters?.Invoke();
    }

    public void CharacterJump(CharacterBehaviour character, Vector3 destination, float delay = 0f, System.Action jumpFinishedCallback = null)
    {
        // Invisible characters skip the tween and get their callback at once, so load-in still
        // hides them.
        if (character.IsVisible)
        {
            character.transform.DOJump(destination, this.characterJumpHeight, 1, this.characterJumpTime).SetDelay(delay).OnComplete(() =>
            {
                jumpFinishedCallback?.Invoke();
            });
        }
        else
        {
            jumpFinishedCallback?.Invoke();
        }
    }
    public void PlayDoorSound()
    {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(this.doorCloseSound, transform.position);
    }
    public void SpawnOnMap()
    {
        // Without a map start point the truck stays where it is and OnAppearedOnMap is not raised.
        if (TruckMapStartPoint == null) return;
        spawn(false);
        OnAppearedOnMap?.Invoke(TruckMapStartPoint.position);
    }
    public void SpawnInBase()
    {
        spawn(true);
    }
    private void spawn(bool baseSwitch)
    {
        // Facing comes from the chosen start point's up axis.
        this.drivingVector = Vector3.zero + (baseSwitch ? this.truckBaseStartPoint.up : this.TruckMapStartPoint.up);
        this.trans.position = baseSwitch ? this.baseSpawnPoint : this.TruckMapStartPoint.position;
        // On the map the survivor spawn child moves by baseMoveDistance along local x, divided by
        // the truck's x scale so that the scale doesn't stretch it; in the base it sits at the
        // truck's origin.
        this.trans.Find("[Survivor Spawns]").localPosition = ((baseSwitch) ? Vector3.zero : new Vector3(this.baseMoveDistance / this.trans.localScale.x, 0f, 0f));
    }
    public void StartMovingToMap(System.Action moveFinishedCallback = null)
    {
        OnEngineRunningChanged?.Invoke(true);
        // The starting sound is stopped before the driving loop plays.
        stopStartSound();
        audio.Play();

        // Reverses along the base leg; because it is a reverse move, the callback is timed apart
        // from the move.
        this.moveTruck(Ease.InOutQuad, false, true, moveFinishedCallback);
        OnLeavingBase?.Invoke();
    }

    private void stopStartSound()
    {
        GetComponentInChildren<StartingSound>()?.StopEngine();
    }
    public void ArriveAtMap(System.Action moveFinishedCallback = null)
    {
        // Survivors are hidden before the drive and reappear only through LoadOutCharacters once
        // the truck stops.
        foreach (var c in characters)
        {
            c.Hide();
        }
        // Forward map leg; on arrival the survivors unload, the caller is told, the driving loop
        // pauses and active cooldown markers start emitting.
        this.moveTruck(Ease.OutQuad, true, false, () => {
            this.LoadOutCharacters();
            moveFinishedCallback?.Invoke();
            audio.Pause();

            OnEngineRunningChanged?.Invoke(false);
            foreach (var m in cooldownMarkers)
            {
                if (m.gameObject.activeInHierarchy)
                {
                    m.Emit();
                }
            }
        });
    }
    public void StartMovingToBase(System.Action moveFinishedCallback = null)
    {
        // Every alive team survivor has its FleeToBaseHandler switched off; GetComponent has to
        // find one on each of them.
        foreach (var survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            // Make sure we are not fleeing
            survivor.GetComponent<FleeToBaseHandler>().Active = false;
        }

        OnEngineRunningChanged?.Invoke(true);
        stopStartSound();
        audio.Play();
        // Reverses along the map leg, using mapMoveDistance and mapTransitionTime.
        this.moveTruck(Ease.InOutQuad, true, true, moveFinishedCallback);
        OnLeavingMap?.Invoke();
    }
    public void ArriveAtBase(System.Action moveFinishedCallback = null)
    {
        // Forward base leg; on completion the autonomous locks of all alive survivors are cleared
        // before OnArrivedAtBase fires.
        this.moveTruck(Ease.OutQuad, false, false, () => {
            moveFinishedCallback?.Invoke();
            audio.Pause();

            OnEngineRunningChanged?.Invoke(false);
            foreach (var survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
            {
                survivor.AutonomousLocks.Clear();
            }
            OnArrivedAtBase?.Invoke();
        });
    }
    private void moveTruck(Ease ease, bool map, bool reverse, System.Action moveFinishedCallback = null)
    {
        OnStartedDriving?.Invoke(this.drivingVector);
        // Contact damage is on only while the truck moves; the move's completion turns it off
        // again.
        this.contactDamage.gameObject.SetActive(true);

        var dirVector = reverse ? -this.drivingVector : this.drivingVector;
        // For example, with baseMoveDistance 10, baseTransitionTime 4.5 and reverseDistanceFactor
        // 0.5, a reverse base leg moves 5 units along -drivingVector over 2.25 s.
        var transitionTimeFactor = reverse ? this.reverseDistanceFactor : 1f;

        float transitionTime = map ? this.mapTransitionTime : this.baseTransitionTime;
        // SetUpdate(false) keeps the tween on scaled time, so a paused time scale also pauses the
        // drive.
        this.trans.DOMove(this.trans.position + transitionTimeFactor * (map ? this.mapMoveDistance : this.baseMoveDistance) * dirVector, transitionTime * transitionTimeFactor, false).SetEase(ease).SetUpdate(false).OnComplete(() => {
            this.contactDamage.gameObject.SetActive(false);

            // Forward moves call back on completion; reverse moves use the delayed call below.
            if (!reverse)
            {
                moveFinishedCallback?.Invoke();
            }
        });

        if (reverse)
        {
            // Fires after the move's duration plus reverseCallbackTimeOffset, for example 2.25 s +
            // 0.5 s = 2.75 s, whether or not the move has finished.
            DOVirtual.DelayedCall(transitionTime * transitionTimeFactor + this.reverseCallbackTimeOffset, () =>
            {
                moveFinishedCallback?.Invoke();
            }).SetUpdate(false);
        }
    }
}
