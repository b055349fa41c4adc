/*
 * Area effect that spreads itself between characters. On each tick, every character in range that
 * has no infection gets a new infection copy, a forced use of the clicker usable with id
 * single_heal at its position, and a feedback icon. After the duration it becomes inactive,
 * shrinks and fades, and destroys itself after the same duration again.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class Infection : PulsingAreaOfEffect {
    [SerializeField] private GameObject infectionPrefab;
    [SerializeField] private SpriteRenderer renderer;

    [SerializeField] private float duration;
    [SerializeField] private Color inactiveColor;
    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private float feedbackShowTime;
    private ItemFeedbackManager itemFeedbackManager;
    private ClickerUsable healerClicker;
    public float Duration {
        get => this.duration;
        set => this.duration = value;
    }

    protected override void onEnableImpl() {
        DOVirtual.DelayedCall(this.duration, this.StopBeingInfectious);
        // Searches all loaded ClickerUsable objects, including inactive ones, for the heal
        // clicker; ApplyHealEffects uses the result without a null check.
        this.healerClicker = Resources.FindObjectsOfTypeAll<ClickerUsable>().FirstOrDefault(t => t.Meta.id == "single_heal");
    }

    public void SetRadius(float newRadius) {
        EffectRadius = newRadius;
        // The visual scales to a quarter of the radius, so a radius of 4 gives scale 1; a zero
        // tween duration applies the scale at once.
        renderer.transform.DOScale(newRadius / 4, 0);
    }

    private void StopBeingInfectious() {
        IsActive = false;
        renderer.transform.DOScale(0.25f, 1f);
        renderer.DOColor(inactiveColor, 1f);
        Destroy(gameObject, this.duration);
    }

    protected override void tick() {
        TryToInfect();
    }

    private void ApplyHealEffects(Vector3 pos) {
        this.healerClicker.ForceUseAtPosition(pos);
    }

    private void TryToInfect() {
        foreach (var stupid in targetsInArea<CharacterBehaviour>()) {
            if (stupid.GetComponentInChildren<Infection>() != null) continue;
            Instantiate(this.infectionPrefab, stupid.transform);
            this.ApplyHealEffects(stupid.Position);
            if (this.itemFeedbackManager == null) {
                this.itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
            }
            this.itemFeedbackManager.PlaceBarFeedback(this.itemRef.Icon, this.feedbackShowTime);

        }
    }
}
