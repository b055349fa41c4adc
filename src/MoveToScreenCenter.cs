/*
 * Places a game object at a random point exactly radius away from the world position under the
 * screen center.
 */
using UnityEngine;

public class MoveToScreenCenter : MonoBehaviour {
    private WorldMouseClicker mouseClicker;
    [SerializeField] private float radius;

    public float Radius {
        get => this.radius;
        set => this.radius = value;
    }

    private void Awake() {
        this.mouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
    }

    public void ToScreenCenter(GameObject go) {
        var pos = this.mouseClicker.FindWorldPositionAtScreenTarget(WorldMouseClicker.ScreenCenterPosition()) +
                  (Vector3)Random.insideUnitCircle.normalized * this.radius;
        go.transform.position = pos;
    }
}
