/*
 * On a 2D trigger, makes any Birds component on an entering collider fly away and ignores every
 * other collider.
 */
using UnityEngine;

public class BirdDisturber : MonoBehaviour
{
    #region MONOBEHAVIOUR ================================================================
    void OnTriggerEnter2D(Collider2D other)
    {
        Birds birds = other.GetComponent<Birds>();
        if (birds != null)
        {
            birds.FlyAway();
        }
    }
    #endregion ===========================================================================
}
