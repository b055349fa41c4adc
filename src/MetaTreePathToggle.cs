/*
 * Drives one selectable entry of a specialization tree that wraps a Toggle. SetSpecialization
 * binds a RunSpecialization and either locks the entry with locked colors and a requirement text,
 * or gives it the specialization's color and progress bar. ValueChanges animates the entry between
 * its expanded and collapsed looks with DOTween. When an entry turns on, it reports the choice to
 * RunSpecializationSelection and records itself as the parent MetaTreePanel's SelectedToggle. All
 * changes are ignored once the panel is confirmed.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MetaTreePathToggle : MonoBehaviour
{
    [SerializeField]
    private PanelTweenSetting sizeTweenSetting;

    [SerializeField]
    private PanelTweenSetting colorTweenSetting;

    /// <summary>
    /// These colors are public, and SetSpecialization overwrites them (locked colors replace the
    /// inactive pair, and the specialization color replaces activeColor), so later SetActive calls
    /// tween toward the overwritten values.
    /// </summary>
    public Color inactiveColor;
    public Color inactiveDetailColor;

    public Color activeColor;
    public Color activeDetailColor;

    public Color lockedColor;
    public Color lockedDetailColor;

    [SerializeField]
    private GameObject barContainer;

    [SerializeField]
    private GameObject unlockRequirementObject;

    [SerializeField]
    private TextMeshProUGUI unlockRequirement;

    [SerializeField]
    private float inactiveHeight;

    [SerializeField]
    private float activeHeight;

    [SerializeField]
    private RectTransform rect;

    [SerializeField]
    private CanvasGroup selectedObject;

    [SerializeField]
    private TextMeshProUGUI specializationNameField;

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Image[] colorableBaseImages;

    [SerializeField]
    private Image[] colorableDetailImages;

    [SerializeField]
    private TextMeshProUGUI[] colorableDetailTexts;
    public bool StartIsOn;

    public Toggle MyToggle
    {
        get => toggle;
    }

    public RunSpecialization MyRunSpecialization { get; set; }

    public int Index { get; set; }

    private void Start() {
        toggle.isOn = StartIsOn;

        // Setting isOn to the value it already has does not raise the toggle's change event, so
        // the collapsed look is applied directly for entries that start off.
        if (!StartIsOn) {
            ValueChanges(false);
        }
    }

    public void SelectToggle() {
        toggle.isOn = true;
        // Select also gives the toggle UI focus, on top of turning it on.
        toggle.Select();
    }

    public void SetSpecialization(RunSpecialization _spec, ToggleGroup group) {
        MyRunSpecialization = _spec;

        // A locked entry cannot be clicked, hides its progress bar and shows its unlock
        // requirement. An unlocked entry needs a RunSpecializationProgressBar among its children,
        // or GetComponentInChildren returns null.
        bool isLocked = !MyRunSpecialization.IsUnlocked;
        toggle.interactable = !isLocked;

        if (isLocked) {
            inactiveColor = lockedColor;
            inactiveDetailColor = lockedDetailColor;
            barContainer.SetActive(false);
            specializationNameField.text = Loca.Get("specialization/locked").ToUpper();

            unlockRequirementObject.SetActive(true);
            unlockRequirement.text = Loca.Get(MyRunSpecialization.UnlockRequirement).ToUpper();
        }
        else {
            activeColor = MyRunSpecialization.SpecializationColor;
            specializationNameField.text = Loca.Get("specialization/" + MyRunSpecialization.SpecializationId).ToUpper();

            var activationBar = GetComponentInChildren<RunSpecializationProgressBar>();
            activationBar.SetRunSpecialization(_spec);
        }

        toggle.group = group;
    }
    
    /// <summary>
    /// Acts only under a MetaTreePanel that is not yet confirmed. Turning off only animates, while
    /// turning on also changes the run specialization and marks this entry as the panel's
    /// selection.
    /// </summary>
    public void ValueChanges(bool active)
    {
        var treePanel = GetComponentInParent<MetaTreePanel>();

        if (treePanel == null)
            return;

        if (treePanel.Confirmed)
            return;

        SetActive(active);

        if (!active)
            return;
        
        GameObjectSingleton<RunSpecializationSelection>.Instance.ChangeSpecilization(MyRunSpecialization);
        treePanel.SelectedToggle = this;
    }

    private void SetActive(bool active) {
        // Running tweens are killed first so that quick toggling never leaves an older tween
        // working against the new one.
        rect?.DOKill();
        selectedObject?.DOKill();
        specializationNameField.DOKill();

        var rectSize = rect.sizeDelta;

        // Activation uses the expanding duration and ease, and deactivation uses the shrinking
        // ones, for both the size and the color tweens.
        rectSize.y = active ? activeHeight : inactiveHeight;
        var color = active ? activeColor : inactiveColor;
        var detailColor = active ? activeDetailColor : inactiveDetailColor;
        // The selected overlay fades fully in when active and fully out when inactive.
        int selectedObjAlpha = active ? 1 : 0;

        rect.DOSizeDelta(rectSize, active ? sizeTweenSetting.ExpandingDuration : sizeTweenSetting.ShrinkingDuration)
            .SetEase(active ? sizeTweenSetting.ExpandingEase : sizeTweenSetting.ShrinkingEase);
        selectedObject.DOFade(selectedObjAlpha, active ? colorTweenSetting.ExpandingDuration : colorTweenSetting.ShrinkingDuration)
            .SetEase(active ? colorTweenSetting.ExpandingEase : colorTweenSetting.ShrinkingEase);
        specializationNameField.DOColor(detailColor, active ? colorTweenSetting.ExpandingDuration : colorTweenSetting.ShrinkingDuration)
            .SetEase(active ? colorTweenSetting.ExpandingEase : colorTweenSetting.ShrinkingEase);

        foreach (var image in colorableBaseImages) {
            image.DOKill();
            image.DOColor(color, active ? colorTweenSetting.ExpandingDuration : colorTweenSetting.ShrinkingDuration)
            .SetEase(active ? colorTweenSetting.ExpandingEase : colorTweenSetting.ShrinkingEase);
        }

        foreach (var image in colorableDetailImages) {
            image.DOKill();
            image.DOColor(detailColor, active ? colorTweenSetting.ExpandingDuration : colorTweenSetting.ShrinkingDuration)
            .SetEase(active ? colorTweenSetting.ExpandingEase : colorTweenSetting.ShrinkingEase);
        }

        foreach (var text in colorableDetailTexts) {
            text.DOKill();
            text.DOColor(detailColor, active ? colorTweenSetting.ExpandingDuration : colorTweenSetting.ShrinkingDuration)
            .SetEase(active ? colorTweenSetting.ExpandingEase : colorTweenSetting.ShrinkingEase);
        }
    }
}
