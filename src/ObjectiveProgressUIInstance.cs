/*
 * Binds a fill bar and a checkmark to whichever objective an ObjectiveSlot currently holds. The
 * slot's ObjectiveChanged moves the subscription to the new objective, whose ProgressChanged then
 * drives the fill. Both subscriptions are removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveProgressUIInstance : MonoBehaviour
{
    [SerializeField] private Image checkmarkImage;
    [SerializeField] private Image fillImage;
    private IGameObjective objective;
    private ObjectiveSlot slot;

    public void Setup(ObjectiveSlot slot)
    {
        // Each call adds another ObjectiveChanged subscription; OnDestroy removes only the one for
        // the last slot passed in.
        this.slot = slot;

        this.slot.ObjectiveChanged += OnObjectiveChanged;
        OnObjectiveChanged(slot.CurrentObjective);
    }

    private void OnObjectiveChanged(IGameObjective newObj)
    {
        deregisterObjective();
        objective = newObj;
        // A null objective leaves the fill and checkmark as they were.
        if (objective == null)
            return;

        objective.ProgressChanged += OnProgressChanged;
        OnProgressChanged(objective.Progress);
    }

    private void OnDestroy()
    {
        deregisterObjective();
        if (slot != null) slot.ObjectiveChanged -= OnObjectiveChanged;
    }

    private void deregisterObjective()
    {
        if (objective != null) objective.ProgressChanged -= OnProgressChanged;
    }

    private void OnProgressChanged(float progress)
    {
        // Killing the running tween lets the new 0.25 s tween start from the current fill amount.
        fillImage.DOKill();
        fillImage.DOFillAmount(progress, 0.25f).SetEase(Ease.InOutExpo);

        checkmarkImage.gameObject.SetActive(objective.Completed);
        if (!objective.Completed)
            return;

        // Resetting the scale keeps repeated punches from adding up.
        checkmarkImage.transform.localScale = Vector3.one;
        checkmarkImage.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 0, 0f);
    }
}
