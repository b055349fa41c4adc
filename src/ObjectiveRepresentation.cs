/*
 * Shows one objective as a bulleted description and a progress label, redrawn through the
 * objective's ProgressChanged event. AssignObjective must be called first. It stores the
 * objective, subscribes, and draws the current state. When the objective reports completion, the
 * handler plays a colour and scale animation and unsubscribes, so that animation runs only once.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class ObjectiveRepresentation : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI mainTextField;
    [SerializeField] private TextMeshProUGUI percentField;
    [SerializeField] private Color completedColor;

    private AbstractObjectiveDefinition objective;
    public AbstractObjectiveDefinition Objective => objective;

    private void OnDestroy()
    {
        if (Objective != null)
        {
            Objective.ProgressChanged -= UpdateObjective;
        }
    }

    public void AssignObjective(AbstractObjectiveDefinition _objective)
    {
        objective = _objective;
        mainTextField.text = "• " + Objective.Description;
        Objective.ProgressChanged += UpdateObjective;
        UpdateObjective(Objective.Progress);
    }

    private void UpdateObjective(float obj)
    {
        bool usePercentage = Objective.UsePercentage;
        percentField.gameObject.SetActive(!Objective.Completed);
        if(usePercentage)
        {
            percentField.text = $"{Mathf.RoundToInt(Objective.TrackedProgress / Objective.Quantity * 100)}%";
        }
        else
        {
            // Count form, such as "3/8".
            percentField.text = $"{Objective.TrackedProgress}/{Objective.Quantity}";
        }
        if (Objective.Completed)
        {
            // SetUpdate(true) runs these tweens on unscaled time, so they still play while the
            // game is paused at a time scale of zero.
            mainTextField.DOColor(completedColor, 0.8f).SetUpdate(true);
            mainTextField.transform.DOScale(Vector3.one * 1.5f, 0.3f).SetEase(Ease.OutExpo).SetUpdate(true).OnComplete(() => 
            {
                mainTextField.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.InOutExpo).SetUpdate(true);
            });
            // Once complete, later progress events no longer reach this display.
            Objective.ProgressChanged -= UpdateObjective;
        }
    }
}
