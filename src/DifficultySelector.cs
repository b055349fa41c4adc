/*
 * Button that selects a difficulty once any run specialization has reached the required level.
 * Until then it shows a lock overlay with that level and is not interactable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DifficultySelector : MonoBehaviour
{
    [SerializeField] private Difficulty difficultyToSelect;
    [SerializeField] private GameObject lockState;
    [SerializeField] private TextMeshProUGUI lockText;
    private Button myButton;
    [SerializeField] private int neededUserLevel = 0;
    [SerializeField] private RunSpecializationList runSpecializationList;
    private DifficultyUI difficultyUI;
    /// <summary>
    /// Unlocked as soon as one specialization is at or above neededUserLevel; levels 2 and 5 with 4
    /// needed unlock it. An empty specialization list counts as locked.
    /// </summary>
    public bool IsUnlocked => !Array.TrueForAll(runSpecializationList.Objects<RunSpecialization>(), r => r.CurrentLevel < neededUserLevel);

    void Start()
    {
        myButton = GetComponent<Button>();
        difficultyUI = GetComponentInParent<DifficultyUI>();
        if (!IsUnlocked)
        {
            lockState.SetActive(true);
            myButton.interactable = false;
            lockText.text = " " + neededUserLevel;
            lockText.text = lockText.text.ToUpper();
        }
        else
        {
            lockState.SetActive(false);
        }
    }


    /// <summary>
    /// Checks the lock again, then stores the choice in the singleton before starting through the
    /// parent DifficultyUI.
    /// </summary>
    public void selectDifficulty()
    {
        if (!IsUnlocked)
        {
            return;
        }
        GameObjectSingleton<DifficultySelectionState>.Instance.ChangeDifficulty(difficultyToSelect);
        difficultyUI.StartButtonClick();
    }
}
