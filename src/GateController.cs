/*
 * Moves a gate between closed and open target positions in response to GUI state changes and the
 * survivor truck arriving at base. The first Base state snaps the gate closed and later ones snap
 * it open. Leaving for a mission that needs an open gate opens it, and truck arrival closes it
 * after a delay. ignoreBaseState lets only the first Base state after start, or after such an
 * opening, take effect.
 */
using DG.Tweening;
using UnityEngine;

public class GateController : MonoBehaviour
{
    [SerializeField] private Transform gate;
    [SerializeField] private Transform closedTarget;
    [SerializeField] private Transform openTarget;
    [SerializeField] private Ease easeType;
    [SerializeField] private float tweenDuration = 1f;
    [SerializeField] private float closeDelayOnArrriveAtBase;

    private bool firstNight = true;
    private GUIStateManager guiStateManager;
    private SurvivorTruck truck;
    private bool ignoreBaseState;
    
    void Start()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnArrivedAtBase += OnArrivedAtBase;
        // Start applies the Base state itself, so the gate is placed without waiting for an event.
        OnStateChange(GUIState.Base);
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }

        if (truck != null)
        {
            truck.OnArrivedAtBase -= OnArrivedAtBase;
        }
    }

    private void OnArrivedAtBase()
    {
        DOVirtual.DelayedCall(closeDelayOnArrriveAtBase, () =>
        {
            SetGateOpen(false);
        });
    }

    private void OnStateChange(GUIState state)
    {
        // The selected mission is looked up on every state change, including states the switch
        // ignores.
        IMission selectedMission = RAGameManager.FindInstance().MissionManager.SelectedMission;
        
        switch (state)
        {
            case GUIState.Base:
            {
                if (ignoreBaseState)
                {
                    return;
                }
                // The first call snaps the gate closed because firstNight is true; each later
                // handled Base state snaps it open.
                SetGateOpen(!firstNight, true);
                firstNight = false;
                ignoreBaseState = true;
                break;
            }
            case GUIState.GoingToGame:
            {
                if (selectedMission is INeedsOpenGateMission)
                {
                    SetGateOpen(true);
                    ignoreBaseState = false;
                }
                break;
            }
        }
    }

    public void SetGateOpen(bool open, bool instant = false)
    {
        // Killing the running tween keeps two moves from fighting, and lets an instant set
        // override a move in progress.
        gate.DOKill();
        Vector3 target = open ? openTarget.position : closedTarget.position;
        if (instant)
        {
            gate.position = target;
            return;
        }
        gate.DOMove(target, tweenDuration)
            .SetEase(easeType);
    }
}
