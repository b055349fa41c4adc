/*
 * Collects every BaseAttackable among its children in Awake and switches their GameObjects on or
 * off as a group. They start disabled until Activate is called.
 */
using UnityEngine;

public class BaseAttackUnitSpecifier : MonoBehaviour
{
    public BaseAttackable[] Attackables { get; private set; }

    private void Awake()
    {
        Attackables = this.GetComponentsInChildren<BaseAttackable>();
        Deactivate();
    }

    public void Activate()
    {
        foreach (var item in Attackables)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        // Returns early when Awake has not run yet and Attackables is still unset.
        if (Attackables == null)
            return;
        
        foreach (var item in Attackables)
        {
            item.gameObject.SetActive(false);
        }
    }
}
