/*
 * Lets the player take direct control of the alive team survivors while a wave runs. Each
 * LateUpdate turns mouse or controller input into a world position. Holding the move input past
 * requiredHoldTime drags this transform, used as a camera target, and sends the survivors toward
 * the position; holding the attack input makes them stand and fire at it. Taking control adds this
 * object as a lock and buff source on each survivor, and releasing the input or calling
 * ForceDisable runs endForcedShooting, which removes them. Survivor components are cached and
 * refreshed when a survivor joins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Sirenix.OdinInspector;
using UnityEngine;

public class ShootAtPlayerTarget : MonoBehaviour
{
    [SerializeField] private Texture2D activeCursor;
    [SerializeField] private Sprite controllerMovementPointer;
    [SerializeField] private Sprite controllerAttackPointer;

    /// <summary>
    /// Button names passed to InputInformation.GetButton.
    /// </summary>
    private string moveButtonKey = "UseRegroup";
    
    private string attackButtonKey = "AttackPosition";
    
    private Sprite currentcontrollerPointer;
    bool available;
    /// <summary>
    /// Set by ForceDisable; keeps control off until the input is released.
    /// </summary>
    bool forcedDisabled;

    CachedSurvivorInformation[] cachedSurvivors;

    /// <summary>
    /// True while control is taken; LateUpdate compares it with the previous frame's value to
    /// detect start and end.
    /// </summary>
    bool forcedMovementActive;
    bool forcedShootingActive;
    ProCamera2D proCam2d;
    SquadRegroupTactic regroupTactic;


    /// <summary>
    /// Seconds the move input must be held before control is taken, so short clicks stay plain
    /// clicks.
    /// </summary>
    [SerializeField] float requiredHoldTime;

    float startTime;
    SurvivorManager survivorManager;

    [SerializeField] private WorldMouseClicker worldMouseClicker;
    
    [SerializeField] private float mouseLerpSpeed = 2f;
    [SerializeField] private float controllerLerpSpeed = 10f;
    
    [SerializeField] private CurrencyLooter currencyLooter;

    private Transform myTransform;


    public event Action<bool> OnShootingStateUpdated;
    private InputInformation inputInformation;
    private ConsoleCursor consoleCursor;
    private RAGameManager gameManager;
    private KeepTargetPointOnMap mapBounds;

    void Awake()
    {
        myTransform = transform;
        
        if (worldMouseClicker == null)
        {
            worldMouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
        }

        regroupTactic = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SquadRegroupTactic>();

        mapBounds = FindObjectOfType<KeepTargetPointOnMap>();
        gameManager = RAGameManager.FindInstance();
        // Winning a wave or finishing the game ends any active control.
        gameManager.WaveWon += OnWaveWon;
        gameManager.GameFinished += OnGameFinished;
        proCam2d = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ProCamera2D>();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }

    private void OnGameFinished(bool obj)
    {
        endForcedShooting();
    }

    private void OnWaveWon(int obj)
    {
        endForcedShooting();
    }


    private void OnEnable()
    {
        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.SurvivorAdded += OnSurvivorAdded;
        recacheSurvivors();
    }

    private void OnDisable()
    {
        if (survivorManager != null)
        {
            survivorManager.SurvivorAdded -= OnSurvivorAdded;
        }
    }


    private void OnSurvivorAdded(CharacterBehaviour characterBehaviour)
    {
        recacheSurvivors();
    }

    private void recacheSurvivors()
    {
        var survivors = survivorManager.AliveSurvivorsInTeam;

        // Each survivor gets a fixed random offset on a 0.75 circle so the group spreads around
        // the target instead of stacking; every recache rolls new offsets.
        cachedSurvivors = survivors.Select(
            s => new CachedSurvivorInformation
            {
                character = s,
                autoFightController = s.GetComponent<AutoFightController>(),
                fightHandler = s.GetComponent<FightHandler>(),
                lineToTarget = s.GetComponentInChildren<LineToTarget>(),
                decolider = s.GetComponent<DecolideRigidbodies>(),

                offset = RandomExtension.RandomPointOnUnitCircle(0.75f)
            }).ToArray();
    }

    public event Action ForcedMovementStarted;

    public event Action ForcedMovementEnded;

    void LateUpdate()
    {
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }
        // The UI check applies only before control starts, so an active drag continues over UI.
        if (!forcedMovementActive)
        {
            if (!worldMouseClicker.IsMouseNotOverUI())
            {
                return;
            }
        }

        var usingMouse = inputInformation.UsingMouse || inputInformation.UsingKeyboard;

        // Controllers aim from the screen centre.
        var mousePos = usingMouse ? Input.mousePosition : WorldMouseClicker.ScreenCenterPosition(0f);
        var position = worldMouseClicker.FindWorldPositionAtScreenTarget(mousePos);


        if (Input.GetMouseButtonDown(0))
        {
            // startTime is set only on a mouse press.
            startTime = Time.time;
        }

        var forcing = forcedMovementActive;

        var forcedShooting = forcedShootingActive;
        
        var pushed = (Input.GetMouseButton(0) || inputInformation.GetButton(moveButtonKey)) &&
                     Time.time - startTime > requiredHoldTime;


        var usedShootingHoldModifier = inputInformation.GetButton(attackButtonKey);
        var fightHold = usedShootingHoldModifier;
        CheckShootingEvent(usedShootingHoldModifier);


        if (usedShootingHoldModifier)
        {
            // With the attack button held, pushed depends only on the time since startTime, not on
            // the move input.
            pushed = true && (Time.time - startTime > requiredHoldTime);
        }

        // Releasing the input clears forcedDisabled, so the next press can take control again.
        if (!pushed)
        {
            forcedDisabled = false;
        }

        if (pushed && !forcedDisabled)
        {
            if (cachedSurvivors == null || cachedSurvivors.Length == 0)
            {
                recacheSurvivors();
            }

            forcedMovementActive = true;

            // Start actions run only on the first frame of control; the regroup tactic is switched
            // off for movement but not for shooting.
            if (!forcing)
            {
                if (!fightHold)
                {
                    regroupTactic.Deactivate();
                }
                ForcedMovementStarted?.Invoke();

                SetCameraTarget(true);
            }
            
            
            if(!fightHold)
            {
                // The lerp factor is deltaTime × speed: at 60 fps and mouse speed 2 the transform
                // covers about 3.3% of the remaining gap per frame, and the controller default of
                // 10 covers about 17%. The result is then clamped onto the map.
                float lerpSpeed = usingMouse ? mouseLerpSpeed : controllerLerpSpeed;
                var newPosition = Vector3.Lerp(myTransform.position, position, Time.deltaTime * lerpSpeed);
                newPosition = mapBounds.ClosestPointOnMap(newPosition);
                myTransform.position = newPosition;
            }


            lastTargetedPositon = position;
            var i = -1;
            foreach (var cachedSurvivorInformation in cachedSurvivors)
            {
                i++;
                var c = cachedSurvivorInformation.character;

                if (!c.IsVisible)
                {
                    continue;
                }

                var locks = c.AutonomousLocks;
                // A survivor is taken when it is autonomous, or when no lock other than this one
                // holds it.
                var canUse = locks.Count == 0 || (locks.Count == 1 && locks.Contains(this));
                if (!c.Autonomous && !canUse)
                {
                    continue;
                }

                locks.Add(this);

                c.BuffAccounting.AddBuff(this, BuffType.MovementSpeedPercentModifier, 1f);

                // Any forced target is cleared every frame while control lasts.
                c.ForceTarget(null);

                var fightHandler = cachedSurvivorInformation.fightHandler;

                var autoFightController = cachedSurvivorInformation.autoFightController;
                
                // While firing, this object sits in the auto fight controller's disable locks;
                // moving removes it again.
                if(fightHold)
                {
                    autoFightController.DisableLocks.Add(this);
                }
                else
                {
                    autoFightController.DisableLocks.Remove(this);
                }

                if (!fightHold)
                {
                    var modifier = cachedSurvivorInformation.offset;
                    c.MoveTowards(position + modifier);
                }
                else
                {
                    c.Stay();
                }


                if (fightHold)
                {
                    // checkDistance false makes a ranged weapon fire at the point regardless of
                    // its range.
                    fightHandler.fightAgainst(position, false);
                }

                var lineToTarget = cachedSurvivorInformation.lineToTarget;
                lineToTarget.useShootTarget = true;
                lineToTarget.shootTargetPosition = position;

                var decolider = cachedSurvivorInformation.decolider;
                // Equals(null) also catches a destroyed component.
                if (decolider != null && !decolider.Equals(null))
                {
                    decolider.enabled = false;
                }
            }
        }
        else
        {
            forcedMovementActive = false;
            if (forcing)
            {
                // Regroups at the last aimed position unless firing was active and the regroup
                // tactic is already on.
                if (!forcedShooting || !regroupTactic.Activated)
                {
                    regroupTactic.RegroupForPos(lastTargetedPositon);
                }
                ForcedMovementEnded?.Invoke();
                endForcedShooting();
            }
        }
        // Cursor and pointer follow the same condition that took control.
        ApplyCursor(pushed && !forcedDisabled, fightHold);
    }

    bool usingCameraTarget;
    private Vector3 lastTargetedPositon;

    private void SetCameraTarget(bool use)
    {
        // The flag tracks whether this transform is in the camera's target list, so repeated calls
        // do nothing.
        if (use == usingCameraTarget)
        {
            return;
        }

        if (use)
        {
            // Starting at the current camera position keeps the camera from jumping when this
            // target is added.
            myTransform.position = proCam2d.CameraTargetPosition;
            proCam2d.AddCameraTarget(myTransform, 1, 1, 0, default(Vector2));
        }
        else
        {
            var cameraTargets = proCam2d.CameraTargets;
            foreach (var cameraTarget in cameraTargets)
            {
                // Every camera target is moved to the current camera position before this one is
                // removed.
                cameraTarget.TargetTransform.position = proCam2d.CameraTargetPosition;
            }
            proCam2d.RemoveCameraTarget(myTransform, 0);
        }

        usingCameraTarget = use;
    }

    private void ApplyCursor(bool moving, bool fighting)
    {
        // The hardware cursor changes only in attack mode, with its hotspot at (32, 32).
        Cursor.SetCursor(moving && fighting ? activeCursor : null, Vector2.one * 32, CursorMode.Auto);

        Sprite newSprite = null;
        if (moving)
        {
            if (moving && fighting)
            {
                newSprite = controllerAttackPointer;
                // Attack mode drops this camera target so the camera stops following the aim; move
                // mode adds it back.
                SetCameraTarget(false);
            }
            else
            {
                newSprite = controllerMovementPointer;
                SetCameraTarget(true);
            }
        }

        // The console cursor is looked up lazily and updated only when the sprite changes.
        if (newSprite != currentcontrollerPointer)
        {
            currentcontrollerPointer = newSprite;
            if (consoleCursor == null)
            {
                consoleCursor = FindObjectOfType<ConsoleCursor>();
            }

            if (consoleCursor != null)
            {
                consoleCursor.Set(newSprite);
            }
        }
    }


    public void ForceDisable()
    {
        forcedDisabled = true;
        endForcedShooting();
    }


    private void endForcedShooting()
    {
        // Reverses, for each cached survivor, everything LateUpdate set on it.
        foreach (var cachedSurvivorInformation in cachedSurvivors)
        {
            cachedSurvivorInformation.character.AutonomousLocks.Remove(this);
            cachedSurvivorInformation.character.BuffAccounting.RemoveBuff(this, BuffType.MovementSpeedPercentModifier);
            cachedSurvivorInformation.autoFightController.DisableLocks.Remove(this);
            cachedSurvivorInformation.lineToTarget.useShootTarget = false;
            var deco = cachedSurvivorInformation.decolider;
            if (deco != null && !deco.Equals(null))
            {
                deco.enabled = true;
            }
        }

        SetCameraTarget(false);
        ApplyCursor(false, false);
    }

    private void CheckShootingEvent(bool fightModifierPressed)
    {
        // The event fires only when the attack button's state flips, not every frame.
        if (fightModifierPressed && !forcedShootingActive)
        {
            OnShootingStateUpdated?.Invoke(true);
            forcedShootingActive = true;
        }
        else if(!fightModifierPressed && forcedShootingActive)
        {
            OnShootingStateUpdated?.Invoke(false);
            forcedShootingActive = false;
        }
    }

    /// <summary>
    /// Component lookups made once per survivor in recacheSurvivors.
    /// </summary>
    private struct CachedSurvivorInformation
    {
        public CharacterBehaviour character;
        public AutoFightController autoFightController;
        public FightHandler fightHandler;
        public LineToTarget lineToTarget;
        public DecolideRigidbodies decolider;
        public Vector3 offset;
    }
}
