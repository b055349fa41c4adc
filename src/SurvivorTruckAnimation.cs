using System;
using UnityEngine;
using DG.Tweening;

public class SurvivorTruckAnimation : MonoBehaviour
{
    private readonly int animId_engine_running = Animator.StringToHash("active");

    /// <summary>Reference to the survivor truck</summary>
    private SurvivorTruck truck;

    /// <summary>Reference to the survivor truck dispatcher</summary>
    private SurvivorTruckDispatcher dispatcher;

    /// <summary>Gui state mangager</summary>
    private GUIStateManager guiStateManager;

    /// <summary>Current direction it is heading, before any flip for the mission selection</summary>
    private Direction currentDirection;

    /// <summary>Bus Images</summary>
    [SerializeField]
    private BusImage[] busImages;

    /// <summary>Whether we are setting the bus images up for a still bus animation (say in the start menu)</summary>
    [SerializeField]
    private bool alwaysRunning;

    /// <summary>Whether the bus shoud be flipped during the mission selection</summary>
    [SerializeField]
    private bool flipOnMissionSelect;

    /// <summary>Tween duration for the mission box to show</summary>
    [SerializeField]
    private PanelTweenSetting missionSelectTweenSettings;

    /// <summary>Current bus image animated</summary>
    private BusImage currentBusImage;

    /// <summary>Whether we should use the opposite direction</summary>
    private bool useOppositeDirection;

    private bool checkedForFlip;

    /// <summary>Whether the engine of this bus is running currently</summary>
    private bool engineRunning;

    /// <summary>Whether the engine of this bus is running currently</summary>
    public bool EngineRunning
    {
        get => engineRunning;
        set
        {
            engineRunning = value;
            if (currentBusImage != null) {
                currentBusImage.busAnimator.SetBool(animId_engine_running, engineRunning);
            }
        }
    }

    private void Update()
    {
    }

    private void Awake()
    {
        if (!this.alwaysRunning)
        {
            this.truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
            this.truck.OnStartedDriving += SetDirectionFromVector;
            this.truck.OnEngineRunningChanged += OnEngineRunningChanged;

            if (this.flipOnMissionSelect)
            {
                this.truck.OnAppearedOnMap += truckAppearedOnMap;

                this.guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
                this.guiStateManager.OnStateChange += OnStateChange;

                this.dispatcher = GetComponentInParent<SurvivorTruckDispatcher>();
                if (this.dispatcher != null)
                {
                    this.dispatcher.OnFinishedDispatching += this.RevertFlipModifier;
                }
            }
        }
        else
        {
            SetDirection(Direction.Right);
            EngineRunning = true;
        }
    }

    void OnDestroy()
    {
        if (this.truck != null)
        {
            this.truck.OnStartedDriving -= SetDirectionFromVector;
            this.truck.OnEngineRunningChanged -= OnEngineRunningChanged;
            this.truck.OnAppearedOnMap -= this.truckAppearedOnMap;
        }

        if (this.guiStateManager != null)
        {
            this.guiStateManager.OnStateChange -= OnStateChange;
        }

        if (this.dispatcher != null)
        {
            this.dispatcher.OnFinishedDispatching -= this.RevertFlipModifier;
        }
    }

    private void truckAppearedOnMap(Vector3 dir)
    {
        RevertFlipModifier();
    }

    private void RevertFlipModifier()
    {
        if (!this.flipOnMissionSelect)
        {
            return;
        }
        this.useOppositeDirection = false;
        SetDirection(this.currentDirection);
    }

    private void OnStateChange(GUIState state)
    {
        if (!this.flipOnMissionSelect)
        {
            return;
        }

        if (state == GUIState.MissionSelect)
        {
            if (!this.checkedForFlip)
            {
                DOVirtual.DelayedCall(this.missionSelectTweenSettings.ExpandingDuration, () => {
                    this.useOppositeDirection = true;
                    SetDirection(this.currentDirection);
                });
                this.checkedForFlip = true;
            }
        }
        else if (state == GUIState.Base || state == GUIState.GoingToGame)
        {
        }
        else
        {
            this.checkedForFlip = false;
        }
    }

    private void SetDirectionFromVector(Vector3 dir)
    {
        if (dir.x > 0.5f)
        {
            SetDirection(Direction.Right);
        }
        else if (dir.x < -0.5f)
        {
            SetDirection(Direction.Left);
        }
        else if (dir.y > 0.5f)
        {
            SetDirection(Direction.Up);
        }
        else if (dir.y < -0.5f)
        {
            SetDirection(Direction.Down);
        }
    }

    private void OnEngineRunningChanged(bool _engineRunning) {
        EngineRunning = _engineRunning;
    }

    /// <summary>Sets the bus direction</summary>
    /// <param name="dir">Direction the bus is going to face. Available in cardinal directions (Up, Right, Down, Left)</param>
    public void SetDirection(Direction dir)
    {
        currentDirection = dir;
        if (this.useOppositeDirection)
        {
            dir = DirectionExtensions.FlipDirection(dir);
        }
        foreach (var busImage in this.busImages)
        {
            if (busImage.direction == dir)
            {
                SetBusImage(busImage);
            }
        }
    }

    private void SetBusImage(BusImage busImage)
    {
        currentBusImage = busImage;
        HideAll();
        currentBusImage.worldObject.SetActive(true);
        EngineRunning = engineRunning;
    }

    private void HideAll()
    {
        foreach (var busImage in this.busImages)
        {
            busImage.worldObject.SetActive(false);
        }
    }

    /// <summary>Image of the survivor truck</summary>
    [Serializable]
    public class BusImage
    {
        public Direction direction;
        public GameObject worldObject;
        public Animator busAnimator;
    }
}
