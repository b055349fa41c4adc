/*
 * Puts the parent character into a temporary berserk state: a damage buff, a higher enemy priority
 * multiplier, a scale-up to 1.35 times, and a start sound. Start applies the state once. It is
 * removed the first time the component is disabled or destroyed, and the unDidEffects flag stops
 * the removal from running twice.
 */
using UnityEngine;
using DG.Tweening;

public class BerserkerMode : MonoBehaviour
{
    private IBuffAccounting buffAccounting;
    private FightHandler charFighthandler;
    private CharacterBehaviour myCharacter;
    [SerializeField] private float buffAdd;
    [SerializeField] private VariableSound startSound;
    [SerializeField] private VariableSound endSound;
    [SerializeField] private int threatMultiplierAdd;
    Vector3 oldScale;

    bool unDidEffects = false;

    public float BuffAdd { get => buffAdd; set => buffAdd = value; }

    private void Start()
    {
        ActivateBerserk();
    }

    void ActivateBerserk()
    {
        buffAccounting = GetComponentInParent<EntityBuffs>().BuffAccounting;
        charFighthandler = GetComponentInParent<FightHandler>();
        // This component is the buff source, so RemoveBuff with the same key takes back exactly
        // this buff.
        buffAccounting.AddBuff(this, (int)BuffType.Damage,buffAdd);
        charFighthandler.EnemyPriorityMultiplier += threatMultiplierAdd;
        myCharacter = charFighthandler.GetComponentInParent<CharacterBehaviour>();
        oldScale = myCharacter.transform.localScale;
        if (myCharacter != null)
        {
            // DOScale with a float sets every axis from the x scale, so an x of 1 grows to 1.35
            // over one second.
            myCharacter.transform.DOScale(myCharacter.transform.localScale.x * 1.35f, 1f).SetEase(Ease.InOutElastic);
        }
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(startSound, transform.position);
    }

    void OnDisable()
    {
        // OnDestroy normally follows OnDisable. Without the flag, the buff, the multiplier and the
        // end sound would be undone twice.
        if (!unDidEffects)
        {
            negateBenefits();
        }
    }

    void OnDestroy()
    {
        if (!unDidEffects)
        {
            negateBenefits();
        }
    }

    void negateBenefits()
    {
        buffAccounting.RemoveBuff(this, (int)BuffType.Damage);
        charFighthandler.EnemyPriorityMultiplier -= threatMultiplierAdd;
        unDidEffects = true;
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(endSound, transform.position);
        if (myCharacter != null)
        {
            // Dividing by 1.35 reverses the earlier growth, and when the tween is killed the saved
            // scale is restored exactly.
            myCharacter.transform.DOScale(myCharacter.transform.localScale.x / 1.35f, 1f).SetEase(Ease.InOutElastic).OnKill(() => { myCharacter.transform.localScale = oldScale; });
        }
    }
}
