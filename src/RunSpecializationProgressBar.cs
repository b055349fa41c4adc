using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunSpecializationProgressBar : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI numberField;

    [SerializeField]
    private Image imageField;

    private RunSpecialization runSpecialization;
    private Leveling leveling;

    public void SetRunSpecialization(RunSpecialization _runSpecialization)
    {
        if (leveling != null)
        {
            leveling.LevelChanged -= OnLevelChanged;
        }

        this.runSpecialization = _runSpecialization;
        this.leveling = runSpecialization.Leveling;
        leveling.LevelChanged += OnLevelChanged; ;

        OnLevelChanged(leveling.Level);
    }

    private void OnDestroy()
    {
        if (leveling != null)
        {
            leveling.LevelChanged -= OnLevelChanged;
        }
    }

    private void OnLevelChanged(int level)
    {
        numberField.text = string.Format("{0}/{1}", Mathf.Clamp(level - 1, 0, runSpecialization.Unlockables.Length), runSpecialization.Unlockables.Length);

        imageField.fillAmount = (level - 1.0f) / runSpecialization.Unlockables.Length;
    }




}
