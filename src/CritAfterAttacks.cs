/*
 * Adds a CRIT buff of 100 to the parent character for one attack after a set number of attacks.
 * Each AfterAttack raised by the character's AttackExecuter counts as one attack. When the count
 * reaches neededNumberOfAttacks, it resets and PrepareAttack is hooked to BeforeAttack. The next
 * attack then starts with the buff from BuffAccounting, and RemoveBuffAfterAttack removes it after
 * that attack and unhooks both handlers. With 3 needed, attacks one to three only count, and the
 * fourth is the buffed one.
 */
using UnityEngine;

public class CritAfterAttacks : MonoBehaviour
{
    AttackExecuter attackExecuter;
    [SerializeField]
    private int neededNumberOfAttacks;

    private int currentAttacks = 0;
    CharacterBehaviour myChar;
    [SerializeField]
    bool isActive;
    public bool IsActive { get => isActive; set => isActive = value; }
    public int NeededNumberOfAttacks { get => neededNumberOfAttacks; set => neededNumberOfAttacks = value; }

    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        // The AttackExecuter is looked up under the character rather than under this object, so
        // this component can sit anywhere in the character's hierarchy.
        attackExecuter = myChar.GetComponentInChildren<AttackExecuter>();
        attackExecuter.AfterAttack += OnSuccessfullAttack;
        
    }

    void OnDestroy()
    {
        if (attackExecuter != null)
        {
            attackExecuter.AfterAttack -= OnSuccessfullAttack;
            attackExecuter.BeforeAttack -= PrepareAttack;
        }
    }

    void OnSuccessfullAttack(Damage obj)
    {
        
        // The buffed attack also raises AfterAttack, so it counts toward the next cycle as well.
        currentAttacks += 1;
        if (currentAttacks < neededNumberOfAttacks)
            return;
        attackExecuter.BeforeAttack += PrepareAttack;
        currentAttacks = 0;  
    }
    void PrepareAttack()
    {
        myChar.BuffAccounting.AddBuff(this,(int)BuffType.CRIT,100.0f);
        attackExecuter.AfterAttack += RemoveBuffAfterAttack;
    }
    void RemoveBuffAfterAttack(Damage obj)
    {
        myChar.BuffAccounting.RemoveBuff(this,(int)BuffType.CRIT);

        attackExecuter.BeforeAttack -= PrepareAttack;
        attackExecuter.AfterAttack -= RemoveBuffAfterAttack;
    }
 }
