/*
 * Tree that reports every hit through its damage events but is destroyed only by explosive damage.
 * On destruction it plays the explode animation, hides its shadow, detaches its trunk and removes
 * itself two seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class DestroyableTree : MonoBehaviour, IDamagable
{
    public event System.Action<IDamagable, Damage> ReceivedDamage;
    public event System.Action<IDamagable, Damage> BeforeDamage;

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject trunk;
    [SerializeField]
    private GameObject shadow;

    private readonly int animId_explode = Animator.StringToHash("explode");
    private bool intact = true;

    public bool IsCompletelyDamaged => !intact;

    public float RemainingLifePercentage => intact ? 1 : 0;

    public Vector3 Position => transform.position;

    public void DealDamage(Damage damage) {
        if (IsCompletelyDamaged) {
            return;
        }

        // Unlike DestroyableObject, non-explosive hits still raise BeforeDamage and
        // ReceivedDamage, and the tree stays intact.
        if(damage.damageType == DamageType.Explosive)
        { 
            intact = false;
        }

        BeforeDamage?.Invoke(this, damage);
        ReceivedDamage?.Invoke(this, damage);

        if (!IsCompletelyDamaged) {
            return;
        }

        // AlwaysAnimate makes the explode animation play even when the tree is off screen.
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        animator.SetTrigger(animId_explode);
        shadow.SetActive(false);
        trunk.SetActive(true);
        // Reparenting the trunk to the tree's parent keeps it in the scene after the tree object
        // is destroyed.
        trunk.transform.parent = transform.parent;

        // After two seconds, Finish destroys the animator's object and then this one.
        DOVirtual.DelayedCall(2, ()=> 
        {
            Finish();
        });
    }

    private void Finish()
    {
        Destroy(animator.gameObject);
        Destroy(this.gameObject);
    }
}
