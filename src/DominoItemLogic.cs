/*
 * Stacks a team damage buff on kills. While isActive, each kill reported by the KillObserver adds
 * a stack up to maxStacks and sets every alive survivor's damage buff to stacks times
 * damageIncreasePerStack. Each added stack also schedules a delayed call that removes it again,
 * with a longer delay when the upgrade flag is set. Wave starts only raise DominoActivated.
 * DeactivateDomino unsubscribes, kills pending decays and clears the buffs and stacks. Every
 * delayed call carries this object as its id, so they can be killed together.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DominoItemLogic : MonoBehaviour
{
    [SerializeField]
    private float damageIncreasePerStack = 0.05f;
    private int currentStacks = 0;
    private Tween decayTween = null;
    RAGameManager gameManager;
    [SerializeField]
    private bool isActive = false;
    private KillObserver killObserver;
    [SerializeField]
    private int maxStacks = 5;
    [SerializeField]
    private float stackDecayDelay = 10f;
    [SerializeField]
    private float upgradedStackDecayDelay = 15f;
    private bool useUpgrade = false;

    public bool IsActive { get => isActive; set => isActive = value; }

    public event Action<int> StacksUpdated;
    public event Action<bool> DominoActivated;
    public event Action DominoDeactivated;

    private void Awake()
    {
        gameManager = RAGameManager.FindInstance();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += this.OnZombieKilled;
    }

    private void OnDestroy()
    {
        // Kills pending stack decays so none fire after this object is gone.
        DOTween.Kill(this);

        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }

        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= this.OnZombieKilled;
        }
    }

    public void ActivateDomino()
    {
        if (gameManager == null)
        {
            gameManager = RAGameManager.FindInstance();
        }
        gameManager.WaveStarted -= OnWaveStarted;
        gameManager.WaveStarted += OnWaveStarted;
    }

    public void DeactivateDomino()
    {
        gameManager.WaveStarted -= OnWaveStarted;

        RemoveAllStacks();
        DominoDeactivated?.Invoke();
    }

    public void ActivateDominoUpgrade()
    {
        useUpgrade = true;
    }

    public void DeactivateDominoUpgrade()
    {
        useUpgrade = false;
        DominoDeactivated?.Invoke();
    }

    private void OnWaveStarted(int obj)
    {
        DominoActivated?.Invoke(useUpgrade);
    }

    private void OnZombieKilled(IDamagable zombieDamageable, IDamageDealer dealer)
    {
        if (!isActive) return;
        AddStack();
    }

    private void AddStack()
    {
        // At the cap a kill adds no stack and schedules no decay, but StacksUpdated still reports
        // the count.
        if (currentStacks < maxStacks)
        {
            currentStacks++;
            // Three stacks at 0.05 each give a buff of 0.15.
            this.applyBuffToCharacters(BuffType.DamageFactorSum, currentStacks * damageIncreasePerStack);
            // Each stack has its own game-time timer. With the default 10s delay, stacks added at
            // 0s and 4s decay at 10s and 14s. The delay is read when the stack is added, so
            // toggling the upgrade affects only later stacks.
            DOVirtual.DelayedCall((useUpgrade ? upgradedStackDecayDelay : stackDecayDelay), () => RemoveStack(), false).SetId(this);
        }

        StacksUpdated?.Invoke(currentStacks);
    }

    private void RemoveStack()
    {
        currentStacks--;
        // Going from 3 to 2 stacks sets the buff to 0.10. updateBuffs clears this source's entry
        // on every survivor before adding the lower value.
        updateBuffs(BuffType.DamageFactorSum, currentStacks * damageIncreasePerStack);

        StacksUpdated?.Invoke(currentStacks);
    }

    private void RemoveAllStacks()
    {
        // Killing the tweens first stops pending decays from decrementing currentStacks after the
        // reset to zero.
        DOTween.Kill(this);
        removeBuffs(new BuffType[] { BuffType.DamageFactorSum });
        currentStacks = 0;

        StacksUpdated?.Invoke(currentStacks);
    }

    private void applyBuffToCharacters(BuffType buffType, float value)
    {
        foreach (CharacterBehaviour item in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            item.BuffAccounting.AddBuff(this, (int)buffType, value);
        }
    }

    private void removeBuffs(BuffType[] buffTypes)
    {
        foreach (CharacterBehaviour item in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            foreach (BuffType buffType in buffTypes)
            {
                item.BuffAccounting.RemoveBuff(this, (int)buffType);
            }
        }
    }

    private void updateBuffs(BuffType type, float value)
    {
        foreach (CharacterBehaviour survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            survivor.BuffAccounting.RemoveBuff(this, (int)type);
        }
        foreach (CharacterBehaviour survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            survivor.BuffAccounting.AddBuff(this, (int)type, value);
        }
    }
}
