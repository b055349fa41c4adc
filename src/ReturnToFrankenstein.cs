/*
 * Sends a detached limb back to its boss. SetFrankenstein arms a timer, after which the
 * TreasureZombie here gets the boss as its forced target. On arrival the limb jumps onto the boss,
 * hands itself back through ReturnLimb and returns to the pool, unless it was completely damaged
 * first.
 */
using DG.Tweening;
using UnityEngine;
using ZENRIVAN.OptimizationTools;

public class ReturnToFrankenstein : MonoBehaviour
{
    [SerializeField] float timeBeforeReturn;

    FrankensteinBoss target;
    FrankensteinBoss.FrankensteinLimbData limbData;
    Tween delayTween;
    TreasureZombie treasureZombie;
    Sprite restoreSprite;

    GameObjectPool pool;
    Collider2D collider;

    public void SetFrankenstein(FrankensteinBoss boss, FrankensteinBoss.FrankensteinLimbData _limbData, Sprite _restoreSprite)
    {
        target = boss;
        limbData = _limbData;
        restoreSprite = _restoreSprite;
        treasureZombie = GetComponent<TreasureZombie>();
        pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
        collider = GetComponent<Collider2D>();
        collider.enabled = true;

        // Killing any earlier timer keeps a reused pooled instance from starting its return twice.
        delayTween?.Kill();
        delayTween = DOVirtual.DelayedCall(timeBeforeReturn, () =>
        {
            StartReturn();
        });
    }


    void OnDisable()
    {
        if (treasureZombie != null)
        {
            treasureZombie.OnReachedDestination -= JumpToTarget;
        }
    }

    void StartReturn()
    {
        treasureZombie.SetForcedTarget(target.transform);
        treasureZombie.OnReachedDestination += JumpToTarget;
    }

    void JumpToTarget()
    {
        if (treasureZombie.IsCompletelyDamaged)
            return;
        
        // The collider stays off during the jump, and the arrival handler is removed so it fires
        // only once.
        collider.enabled = false;
        transform.DOJump(target.transform.position, 1.5f, 1, 0.35f)
            .OnComplete(() => FinishJump());
        treasureZombie.OnReachedDestination -= JumpToTarget;
    }

    void FinishJump()
    {
        if (treasureZombie.IsCompletelyDamaged)
            return;

        target.ReturnLimb(this, treasureZombie, limbData, restoreSprite);
        pool.ReturnInstance(transform);
    }
}
