/*
 * Shrinks and then destroys its game object a set time after it is enabled, or after a delay that
 * another caller requests.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class DestroyAfterDuration : MonoBehaviour {
    [SerializeField] private float duration;

    private void OnEnable() {
        // A negative duration skips the automatic timer, so destruction happens only through
        // explicit DestroyAfterSeconds calls.
        if (duration >= 0) {
            this.DestroyAfterSeconds(duration);
        }
    }

    public void DestroyAfterSeconds(float timeToDestroy) {
        this.StartCoroutine(this.delayedDestroy(timeToDestroy));
    }

    private IEnumerator delayedDestroy(float time) {
        yield return new WaitForSeconds(time);
        this.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutExpo)
            .OnComplete(() => { Destroy(this.gameObject); });
    }
}
