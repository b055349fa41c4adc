using UnityEngine;

public abstract class AbstractGameplayAchievement : AbstractAchievement
{
    protected RAGameManager gameManager;

    protected abstract void Cleanup();

    protected abstract void Gameplaystarted();

    protected override void OnEnable()
    {
        base.OnEnable();

        gameManager = RAGameManager.FindInstance();

        gameManager.WaveStarted += WaveStarted;
        gameManager.WaveWon += WaveWon;
        gameManager.GameFinished += GameFinished;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
            gameManager.WaveWon -= WaveWon;
            gameManager.GameFinished -= GameFinished;
        }

        Cleanup();
    }


    private void WaveStarted(int wave)
    {
        Gameplaystarted();
    }

    private void WaveWon(int wave)
    {
        GameplayFinished();
    }

    protected virtual void GameFinished(bool win)
    {
        GameplayFinished();
    }

    protected virtual void GameplayFinished()
    {
        Cleanup();
    }
}
