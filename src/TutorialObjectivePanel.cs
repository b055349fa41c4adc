/*
 * Shows the current objectives of the MissionBasedObjectiveSysten as rows under a localized title.
 * Start hooks into the objective system and the game manager. Each SetupObjectives event rebuilds
 * the rows, and any objective's progress change re-sorts all rows. A localization change rebuilds
 * the panel only from a wave's start until its win begins or the game finishes. Progress handlers
 * are stored as undo actions, so each rebuild and OnDestroy detach them.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using System.Linq;
using TMPro;
using UnityEngine;

public class TutorialObjectivePanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI titleField;

    [SerializeField]
    private GameObject parent;

    [SerializeField]
    private Transform content;

    [SerializeField]
    private ObjectiveRepresentation objectivePrefab;

    public RectTransform CenterPoint;

    private MissionBasedObjectiveSysten objectiveSysten;

    private RAGameManager gameManager;

    /// <summary>
    /// Rows of the current build; each progress handler sorts all of them, not just its own.
    /// </summary>
    private readonly List<ObjectiveRepresentation> spawnedObjectives = new List<ObjectiveRepresentation>();

    /// <summary>
    /// Detach actions for the ProgressChanged handlers added in setupPanel; they run and are
    /// cleared before each rebuild and on destroy.
    /// </summary>
    private readonly List<Action> undos = new List<Action>();
    /// <summary>
    /// Read each time the title is reset, so the heading follows whether the tutorial is active at
    /// that moment.
    /// </summary>
    private string standardTitle => GameObjectSingleton<TutorialManager>.Instance.Active ? "tutorials/objective_heading" : "tutorials/objective_optional_heading";

    private void Start()
    {
        objectiveSysten = FindObjectOfType<MissionBasedObjectiveSysten>();
        gameManager = RAGameManager.FindInstance();
        // Hidden until objectives arrive.
        parent.SetActive(value: false);
        setTitleFieldToStandard();
        objectiveSysten.SetupObjectives += setupPanel;
        gameManager.WaveWon += WaveWon;
        gameManager.GameFinished += GameFinished;
        gameManager.WaveStarted += OnWaveStarted;
        gameManager.WaveWonBegin += OnWaveWonBegin;
    }

    private void OnWaveWonBegin(int obj)
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalize;
    }

    private void OnWaveStarted(int obj)
    {
        // Adding the handler twice would subscribe it twice, so this relies on WaveWonBegin or
        // GameFinished removing it before the next wave starts.
        LocalizationManager.OnLocalizeEvent += OnLocalize;
    }

    private void OnLocalize()
    {
        setupPanel();
    }

    private void OnDestroy()
    {
        // Detaches the objective handlers while their objectives are still reachable.
        performUndos();
        if (objectiveSysten != null)
        {
            objectiveSysten.SetupObjectives -= setupPanel;
        }

        if (gameManager != null)
        {
            gameManager.WaveWon -= WaveWon;
            gameManager.GameFinished -= GameFinished;
            gameManager.WaveStarted -= OnWaveStarted;
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }

        LocalizationManager.OnLocalizeEvent -= OnLocalize;
    }

    private void performUndos()
    {
        foreach (Action item in undos)
        {
            item?.Invoke();
        }

        undos.Clear();
    }

    private void setupPanel()
    {
        setTitleFieldToStandard();
        // Old handlers are detached before the rows are destroyed, so no leftover handler sorts
        // destroyed rows.
        performUndos();
        parent.SetActive(value: true);
        foreach (Transform item in content)
        {
            Destroy(item.gameObject);
        }

        spawnedObjectives.Clear();
        if (objectiveSysten.CurrentObjectives.Count == 0)
        {
            parent.SetActive(value: false);
            return;
        }

        foreach (AbstractObjectiveDefinition objective in objectiveSysten.CurrentObjectives)
        {
            AbstractObjectiveDefinition objCopy = objective;
            ObjectiveRepresentation objRepresentation = Instantiate(objectivePrefab, content);
            objRepresentation.AssignObjective(objCopy);
            spawnedObjectives.Add(objRepresentation);
            Action<float> onProgessChanged = delegate
            {
                // Completed objectives get the key -1, below any unfinished one. Unfinished rows
                // sort by progress from high to low, and ties fall to the latest completion first.
                // With progress 0.8 and 0.3 and one completed objective, the order is 0.8, 0.3,
                // completed.
                ObjectiveRepresentation[] array = (from s in spawnedObjectives
                                                   orderby (s.Objective.Completed ? (-1f) : s.Objective.Progress) descending,
                                                   s.Objective.TimeOfCompletion descending
                                                   select s).ToArray();
                for (int i = 0; i < array.Length; i++)
                {
                    array[i].transform.SetSiblingIndex(i);
                }
            };
            // Called once right away, so the new row takes its sorted place without waiting for a
            // progress event.
            onProgessChanged(0f);
            objCopy.ProgressChanged += onProgessChanged;
            // The undo captures the same delegate instance, so the -= finds it.
            undos.Add(delegate
            {
                objCopy.ProgressChanged -= onProgessChanged;
            });
        }
    }

    public void ForceTitle(string _title)
    {
        // Takes a localization key, not display text.
        titleField.text = Loca.Get(_title);
    }

    private void GameFinished(bool obj)
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalize;
        parent.SetActive(value: false);
        setTitleFieldToStandard();
    }

    private void WaveWon(int obj)
    {
        parent.SetActive(value: false);
        setTitleFieldToStandard();
    }

    private void setTitleFieldToStandard()
    {
        ForceTitle(standardTitle);
    }
}
