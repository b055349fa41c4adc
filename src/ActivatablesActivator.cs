/*
 * Each frame, turns a world click or touch from WorldMouseClicker into activation of the
 * IActivatable under that point. When that object has an ICost, the cost is paid from the game
 * balance first.
 */
using UnityEngine;

public class ActivatablesActivator : MonoBehaviour
{
    private WorldMouseClicker mouseClicker;

    // Use this for initialization
    void Start()
    {
        mouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos;
        if(!mouseClicker.TryGetWorldPosition(out pos, ClickerInputType.Any)) {
            return;
        }

        activate(pos);
    }

    private void activate(Vector3 pos) {
        // A zero-direction 2D raycast returns the collider that contains the point, if any.
        var raycast = Physics2D.Raycast(pos, Vector2.zero);
        var collider = raycast.collider;

        if (collider == null) {
            return;
        }

        var activatable = collider.GetComponent<IActivatable>();
        if (activatable == null) {
            return;
        }

        if (!activatable.IsReady) {
            return;
        }

        var cost = collider.GetComponent<ICost>();

        if (cost != null) {
            var costAmount = cost.Cost;
            // If the balance is short, the activatable is told and nothing is spent.
            // SufficientFunds looks only at parts, so a food cost is deducted without a check.
            if (!GameBalance.Instance.SufficientFunds(costAmount))
            { 
                activatable.NotEnoughResources();
                return;
            }

            var spentAmount = GameBalance.Instance.ReduceAmount(costAmount);
            // Only parts spending is reported to analytics, and only when it is above zero.
            if (spentAmount.Parts > 0)
            {
                GameAnalyticsHelper.Resource(GAResourceFlowType.Sink, "parts", spentAmount.Parts, "activatable", activatable.Identifier);
            }
        }
   
        activatable.Activate();
    }
}
