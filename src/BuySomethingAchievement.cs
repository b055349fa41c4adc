using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuySomethingAchievement : AbstractAchievement
{
    [SerializeField]
    private Inventory[] inventories;

    private bool boughtSomething;

    private MerchantShop merchantShop;
    private MerchantPanel merchantPanel;
    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(deferedShopResolve());
    }

    private IEnumerator deferedShopResolve()
    {
        while (merchantShop == null)
        {
            merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
            yield return null;
        }

        merchantPanel = merchantShop.Panel;

        foreach (var ci in inventories)
        {
            ci.ItemAdded += ItemAdded;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        foreach (var ci in inventories)
        {
            if (ci != null)
            {
                ci.ItemAdded -= ItemAdded;
            }
        }
    }

    private void ItemAdded(IEquipable item, bool systemAdd)
    {

        if (!merchantPanel.IsExpanded)
        {
            return;
        }

        boughtSomething = true;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (boughtSomething)
        {
            Unlocked = true;
        }
    }
}
