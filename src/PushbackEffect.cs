/*
 * On spawn, plays a sound and knocks every StupidEnemy within range and on the mask away from this
 * point, damaging it twice and slowing it for one second.
 */
using DG.Tweening;
using UnityEngine;

public class PushbackEffect : MonoBehaviour
{
    [SerializeField] float range;
    [SerializeField] LayerMask mask;
    [SerializeField] float pushForce;
    [SerializeField] float damage;
    [SerializeField] VariableSound sound;

    private void Start()
    {
        Pushback();
    }
    void Pushback()
    {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(sound, transform.position);
        var enemies = Physics2D.OverlapCircleAll(transform.position, range, mask.value);
        foreach(var e in enemies)
        {
            var sEnemy = e.GetComponent<StupidEnemy>();
            if(sEnemy != null)
            {
                Vector3 dir = e.transform.position - transform.position;
                // An enemy at the exact center has a zero direction and is not moved; the target
                // is snapped to the nearest pathfinding position.
                Vector3 endPos = e.transform.position + dir.normalized * pushForce;
                endPos = PathfindingHelper.ClosestPosition(endPos);
                sEnemy.DealDamage(new Damage() { damage = damage });
                // Damage is dealt once now and once when the 0.66-second push ends.
                e.transform.DOMove(endPos, .66f).OnComplete(() => { sEnemy.DealDamage(new Damage() { damage = damage }); });
                EntityBuffs enemybuff = e.GetComponent<EntityBuffs>();
                // The speed buff is keyed by this component, which lets the delayed call remove
                // exactly this buff.
                enemybuff.BuffAccounting.AddBuff(this, BuffType.SpeedFactor,.5f);
                DOVirtual.DelayedCall(1, () => { enemybuff.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor); });
            }
        }
    }
}
