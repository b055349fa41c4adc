/*
 * Counts survivors added to the team between a won wave and the start of the next wave. OnWaveWon
 * records the alive-survivor count after a short delay, and OnWaveStarted adds the difference from
 * that snapshot to memory. For example, 4 survivors after the win and 6 at the next start add 2. A
 * negative difference is added as it is, and completion follows once Progress reaches 1.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Reservist Activation Objective")]
public class ReservistActivationObjectiveDefinition : AbstractObjectiveDefinition
{
    private const string memoryKey = "reservists";

    private RAGameManager gameManager;
    private int survivorCountBeforeNight;

    private int CurrentSurvivorCount =>
        GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length;

    /// <summary>
    /// Raw stored total; 0 when there is no memory.
    /// </summary>
    public override float TrackedProgress => (float) (memory?.RememberLong(memoryKey, 0) ?? 0);

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", apb.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));

        return input;
    }

    protected override void startImpl()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += OnWaveWon;
        gameManager.WaveStarted += OnWaveStarted;

        startScope(memoryKey);
    }

    private void OnWaveStarted(int i)
    {
        // A zero snapshot means no count has been taken yet, or none survived, so nothing is
        // added.
        if (survivorCountBeforeNight == 0)
            return;

        var reservistDifference = CurrentSurvivorCount - survivorCountBeforeNight;


        if (Progress == 0)
            startScope(memoryKey);

        memory.Increase(memoryKey, reservistDifference);

        if (Progress >= 1)
            InjectCompleted();

        notifiyAboutProgress();
    }

    private void OnWaveWon(int i)
    {
        // The count is taken 0.05 seconds after the win is reported instead of at that moment.
        DOVirtual.DelayedCall(0.05f, () => { survivorCountBeforeNight = CurrentSurvivorCount; });
    }

    protected override void cleanUpImpl()
    {
        if (gameManager == null) return;
        
        gameManager.WaveWon -= OnWaveWon;
        gameManager.WaveStarted -= OnWaveStarted;
    }
}
