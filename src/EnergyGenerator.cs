/*
 * Adds a fixed number of tokens to one EnergyType on a repeating DOTween timer while a wave is
 * running. Awake hooks the game manager's wave start and wave won events, which create and kill
 * the timer. When resetTickingLoopOnUse is set, spending tokens restarts the timer so the next
 * tick is a full interval away. OnDestroy kills the timer and removes every subscription.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyGenerator : MonoBehaviour
{
    [SerializeField]
    private int amount;
    [SerializeField]
    private EnergyType energy;
    private Tween energyTweener;
    private RAGameManager manager;
    [SerializeField]
    private float tickrate;
    [SerializeField]
    private bool resetTickingLoopOnUse;

    public int Amount
    {
        get => amount;
        set => amount = value;
    }

    public float Tickrate
    {
        get => tickrate;
        set => tickrate = value;
    }

    void Awake()
    {
        if (resetTickingLoopOnUse)
        {
            energy.TokensWereUsed += OnTokensWereUsed;
        }
        // Without a manager no wave events are hooked, so ticking starts only through the
        // token-use restart.
        manager = RAGameManager.FindInstance();
        if (manager == null)
        {
            return;
        }
        manager.WaveStarted += StartProvidingEnergy;
        manager.WaveWon += StopProvidingEnergy;
    }

    private void OnTokensWereUsed()
    {
        // Kill(false) does not complete the tween, so no tokens are paid on restart; with tickrate
        // 5 and tokens used at 3s, the next payout comes at 8s instead of 5s.
        StopProvidingEnergy(0);
        StartProvidingEnergy(0);
    }

    void OnDestroy()
    {
        StopProvidingEnergy(0);
        if (energy != null)
        {
            energy.TokensWereUsed -= OnTokensWereUsed;
        }
        if (manager == null)
        {
            return;
        }
        manager.WaveStarted -= StartProvidingEnergy;
        manager.WaveWon -= StopProvidingEnergy;
    }

    private void StopProvidingEnergy(int obj)
    {
        energyTweener?.Kill(false);
    }

    private void StartProvidingEnergy(int _)
    {
        // SetLoops(-1) repeats the delayed call forever, paying amount every tickrate seconds
        // until StopProvidingEnergy kills it.
        energyTweener = DOVirtual.DelayedCall(tickrate, () =>
        {
            energy.AddTokens(amount);
        }, true).SetLoops(-1).SetUpdate(false);
    }
}
