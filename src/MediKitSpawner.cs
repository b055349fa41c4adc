/*
 * Reacts to each successful heal by a survivor healer with a chance-based supply drop. A plane
 * flies over a random point near the healed survivor and a feedback icon appears. Half a second
 * later, a container holding a freshly built medi item lands at that point. The subscription
 * follows the component's enabled state, and SpawnContainer can also be called directly.
 */
using System.Collections;
using UnityEngine;

public class MediKitSpawner : MonoBehaviour
{
    [Header("Medikit")] [SerializeField] private GameObject ContainerPrefab;
    [SerializeField] private SurvivorHealer healer;
    [SerializeField] private UtilityItem mediItem;

    [Header("Placement")]
    [SerializeField] private float chance;
    [SerializeField] private PlaneMover planeMover;

    [SerializeField] private float radius;

    [Header("Feedback")] [SerializeField]
    private BaseItemDefinition itemRef;

    [SerializeField] private float feedbackShowTime;
    private ItemFeedbackManager ItemFeedbackManager;

    public float Chance {
        get => this.chance;
        set => this.chance = value;
    }

    public UtilityItem MediItem {
        get => this.mediItem;
        set => this.mediItem = value;
    }

    private void OnEnable() {
        this.healer.OnSuccessfulHeal += this.OnSuccessfulHeal;
    }

    private void OnDisable() {
        if (this.healer != null) this.healer.OnSuccessfulHeal -= this.OnSuccessfulHeal;
    }

    private void OnSuccessfulHeal(Vector3 survivorPosition) {
        this.SpawnContainer(survivorPosition);
    }

    public void SpawnContainer(Vector3 positionToSpawn) {
        // Integer Random.Range excludes 100, so chance works as a percentage: a chance of 25
        // passes for rolls 0 to 24, which is 25 of 100 outcomes, and a chance of 0 never spawns.
        if (Random.Range(0, 100) >= this.chance) return;

        // A random offset of up to radius is added, and the point goes through
        // PathfindingHelper.ClosestPosition here and again at drop time.
        var spawnPos = PathfindingHelper.ClosestPosition((Vector2)positionToSpawn + Random.insideUnitCircle * this.radius);

        this.planeMover.FlyOver(spawnPos);
        this.DisplayFeedback();
        this.StartCoroutine(this.delayContainerDrop(spawnPos));
    }

    private IEnumerator delayContainerDrop(Vector3 positionToSpawn) {
        yield return new WaitForSeconds(.5f);
        var go = Instantiate(ContainerPrefab, PathfindingHelper.ClosestPosition(positionToSpawn),
            Quaternion.identity);
        go.GetComponent<ItemContainer>().SetupItemContainer(MediKitBuilder.BuildMediItem(MediItem));
    }

    private void DisplayFeedback() {
        if (this.ItemFeedbackManager == null) {
            this.ItemFeedbackManager =
                GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }

        this.ItemFeedbackManager.PlaceBarFeedback(itemRef.Icon, feedbackShowTime);
    }
}
