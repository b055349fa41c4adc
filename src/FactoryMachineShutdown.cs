/*
 * A lootable switch. When its unlocking completes, it hides its attention arrow, shows the
 * finished sprite and stops each FactoryChainGenerator under the machine container. It then raises
 * OnMachineShutdown and destroys its own game object.
 */
using System;
using Rewired;
using UnityEngine;

public class FactoryMachineShutdown : ProgressLootable {
    [SerializeField] private GameObject attentionArrow;
    [SerializeField] private Sprite finishedSprite;
    [SerializeField] private Transform machineContainer;
    [SerializeField] private SpriteRenderer mySpriteRenderer;
    public event Action OnMachineShutdown;
    
    protected override void onFinishedLooting() {
        if (attentionArrow != null) {
            attentionArrow.SetActive(false);
        }
        mySpriteRenderer.sprite = finishedSprite;
        // Without the includeInactive argument, generators on inactive objects are not found and
        // keep running.
        var machines = machineContainer.GetComponentsInChildren<FactoryChainGenerator>();
        foreach (var machine in machines) {
            machine.StopMachine();
        }
        OnMachineShutdown?.Invoke();
        Destroy(gameObject);
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
