/*
 * Fades dirt sprites in while the truck moves fast enough beyond a start point, and fades them out
 * otherwise. Update works out a per-frame speed from the truck's change in x. showingDirt records
 * the current state, so fades start only when it flips, not every frame.
 */
using DG.Tweening;
using UnityEngine;

public class BusDirtSpawner : MonoBehaviour
{
    #region VARIABLES ================================================================
    [SerializeField]
    Transform startPoint;
    [SerializeField]
    SpriteRenderer rightDirt;
    [SerializeField]
    SpriteRenderer leftDirt;
    [SerializeField]
    Transform truckTrans;
    [SerializeField]
    float fadeDuration = 0.5f;

    /// <summary>
    /// Set to the truck's position in Start, so the first frame's speed reflects only real movement.
    /// </summary>
    Vector3 oldPosition;
    [SerializeField]
    float speedThreshhold;

    [SerializeField]
    float speed;
    bool showingDirt;
    #endregion ===========================================================================


    bool IsOnDirt
    {
        // Compares this object's own position, not the truck's, against the start point.
        get { return transform.position.x > startPoint.position.x; }
    }

    bool IsMovingFastEnough
    {
        get { return Mathf.Abs(speed) >= speedThreshhold; }
    }
    bool IsMovingRight
    {
        // A speed of zero or less, meaning x is not increasing, selects the right-hand sprite.
        get { return speed <= 0; }
    }

    #region MONOBEHAVIOUR ================================================================
    void Start()
    {
        oldPosition = truckTrans.position;
    }

    void Update()
    {
        Vector3 currentPosition = truckTrans.position;
        // The x change is multiplied by deltaTime and 100. For example, moving 0.05 units in a
        // 0.02 s frame gives a speed of 0.1.
        speed = (currentPosition.x - oldPosition.x) * Time.deltaTime * 100;
        oldPosition = currentPosition;

        if (IsOnDirt && IsMovingFastEnough && showingDirt == false)
        {
            // Killing running fades first stops a pending fade-out's OnComplete from deactivating
            // the sprites just shown.
            rightDirt.DOKill();
            leftDirt.DOKill();
            rightDirt.DOFade(1, fadeDuration);
            leftDirt.DOFade(1, fadeDuration);
            // The direction is picked only when dirt appears and stays fixed while it is showing.
            rightDirt.gameObject.SetActive(IsMovingRight);
            leftDirt.gameObject.SetActive(IsMovingRight == false);
            showingDirt = true;
        }
        else if (IsOnDirt == false || IsMovingFastEnough == false)
        {
            if (showingDirt)
            {
                rightDirt.DOKill();
                leftDirt.DOKill();
                rightDirt.DOFade(0, fadeDuration).OnComplete(() =>
                {
                    rightDirt.gameObject.SetActive(false);
                });
                leftDirt.DOFade(0, fadeDuration).OnComplete(() =>
                {
                    leftDirt.gameObject.SetActive(false);
                });
                showingDirt = false;
            }
        }
    }
    #endregion ===========================================================================
}
