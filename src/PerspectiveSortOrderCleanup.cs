/*
 * Two seconds after Start, bakes and removes every PerspectiveSortOrder on static children,
 * inactive ones included. The work is spread out at about one component per frame.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class PerspectiveSortOrderCleanup : MonoBehaviour
{
    private void Start()
    {
        DOVirtual.DelayedCall(2f, delegate
        {
            PerspectiveSortOrder[] staticSortOrders = (from c in GetComponentsInChildren<PerspectiveSortOrder>(includeInactive: true)
                                            where c.gameObject.isStatic
                                            select c).ToArray();
            // Each call waits its index times the current deltaTime; with deltaTime 0.016, the
            // third runs about 0.032 s later.
            int delayInFrames = 0;
            foreach (PerspectiveSortOrder s in staticSortOrders)
            {
                DOVirtual.DelayedCall(delayInFrames * Time.deltaTime, delegate
                {
                    s.ForceUpdate();
                    Destroy(s);
                }, false);
                delayInFrames++;
            }

            // Only this component is destroyed now; the scheduled DOTween calls still run.
            Destroy(this);
        }, false);
    }
}
