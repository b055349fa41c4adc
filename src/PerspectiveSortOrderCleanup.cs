using System.Linq;
using DG.Tweening;
using UnityEngine;

public class PerspectiveSortOrderCleanup : MonoBehaviour
{
    private void Start()
    {
        DOVirtual.DelayedCall(2f, delegate
        {
            PerspectiveSortOrder[] array = (from c in GetComponentsInChildren<PerspectiveSortOrder>(includeInactive: true)
                                            where c.gameObject.isStatic
                                            select c).ToArray();
            int num = 0;
            PerspectiveSortOrder[] array2 = array;
            foreach (PerspectiveSortOrder s in array2)
            {
                DOVirtual.DelayedCall(num * Time.deltaTime, delegate
                {
                    s.ForceUpdate();
                    Destroy(s);
                }, false);
                num++;
            }

            Destroy(this);
        }, false);
    }
}
