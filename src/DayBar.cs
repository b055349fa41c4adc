/*
 * Shows day numbers 1 to 50 on a half-circle bar and, when the GUI enters the Maker state, moves
 * it after a delay to the most recently completed wave. Awake builds the labels, sets minXPos from
 * their count and width, and subscribes to mission-finished and GUI-state events. MissionFinished
 * caches the wave number that JumpToIndex later turns into a percentage.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class DayBar : AbstractHalfCircleBar
{
    [SerializeField] private TextMeshProUGUI numberPrefab;
    [SerializeField] private Transform content;
    private int maxNumbers;
    [SerializeField] private float numberWidth;
    [SerializeField] private float updateDelayAfterBase;

    private int recentWaveCompleted;
    private RAGameManager gameManager;
    private GUIStateManager guiStateManager;

    protected override void Awake()
    {
        base.Awake();

        maxNumbers = 50;

        GenerateNumbers();

        // With 50 labels, the last one sits 49 widths from the first.
        minXPos = numberWidth * (maxNumbers - 1);

        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.MissionFinished += MissionFinished;
            // It is called once here so a wave number is cached before any mission ends.
            MissionFinished();
        }

        guiStateManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<GUIStateManager>();
        guiStateManager.OnStateChange += OnStateChange;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.MissionFinished -= MissionFinished;
        }

        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {

        if (state == GUIState.Maker)
        {
            // The delay lets the base view settle before the bar moves.
            DOVirtual.DelayedCall(updateDelayAfterBase, () =>
            {
                JumpToIndex(recentWaveCompleted);
            });
        }
    }

    private void MissionFinished()
    {
        recentWaveCompleted= gameManager.WaveInfo.WaveNumber;
    }

    private void GenerateNumbers()
    {
        for (int i = 0; i < maxNumbers; i++)
        {
            var instance = Instantiate(numberPrefab, Vector3.zero, Quaternion.identity, content);
            instance.text = (i + 1).ToString();
        }
    }

    public void JumpToIndex(int index)
    {
        // Maps index 0..49 onto 0..1; for example, 10 gives 10/49 ≈ 0.204 and 49 gives 1.
        Percentage = ((float)index )/ (maxNumbers-1);
    }
}
