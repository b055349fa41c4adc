/*
 * Forwards positions from a clicker usable's UsedAtPosition event to a GenericEventAtPosition on
 * the same object, which raises its serialized Unity event only while it is active. The combiner
 * subscribes on enable and unsubscribes on disable, so forwarding stops while it is disabled.
 */
using System;
using UnityEngine;

public class ClickerUsableCombiner : MonoBehaviour {
    private GenericEventAtPosition eventAtPosition;

    [SerializeField] private ClickerUsable usableToListenTo;

    private void OnEnable() {
        // Use dereferences this component, so a GenericEventAtPosition must sit on the same
        // object.
        this.eventAtPosition = this.GetComponent<GenericEventAtPosition>();
        this.usableToListenTo.UsedAtPosition += this.Use;
    }

    private void OnDisable() {
        this.usableToListenTo.UsedAtPosition -= this.Use;
    }

    private void Use(Vector3 obj) {
        this.eventAtPosition.TriggerEventAtPosition(obj);
    }
}

public class GenericEventAtPosition : MonoBehaviour {
    private bool isActive = true;

    [SerializeField] private Vector3UnityEvent eventOnMousePosition;

    public bool IsActive {
        get => this.isActive;
        set => this.isActive = value;
    }

    public event Action<Vector3> TriggeredEventAtPosition;

    public void TriggerEventAtPosition(Vector3 position) {
        if (this.isActive) this.eventOnMousePosition.Invoke(position);
    }
}
