/*
 * Animates one floating feedback effect: it fades in, rises one unit, fades out, then returns to
 * the pool. All timings are divided by speed, so speed 2 halves every duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddPointsWorldspaceEffectInstance : MonoBehaviour {
    [SerializeField] private float speed=1;
    [SerializeField] private Image icon;
    protected Transform myTransform;
    protected CanvasGroup canvasGroup;
    protected Text text;
    protected TMPro.TextMeshProUGUI textMesh;
    

    /// <summary>
    /// Both a legacy Text and a TextMeshPro label are looked up; the amount is written to whichever
    /// one exists.
    /// </summary>
    protected virtual void Awake() {
        text = GetComponentInChildren<Text>();
        textMesh = GetComponentInChildren<TMPro.TextMeshProUGUI>();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        myTransform = transform;
    }

    public void StartAnimation(float delay, bool destroy=true) {
        // Alpha starts at 0 so the fade-in shows even on a reused pooled instance.
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.25f/ speed).SetEase(Ease.InOutExpo).OnComplete(()=> {
            canvasGroup.DOFade(0, 0.75f / speed).SetEase(Ease.InOutExpo);
        }).SetDelay(delay);
        myTransform.DOMoveY(myTransform.position.y + 1, 0.5f / speed).SetEase(Ease.InOutExpo).SetDelay(delay);
        if (destroy) {
            // With speed 1 and delay 0.5, the return fires at 1.5 s, right after the 0.25 s
            // fade-in and 0.75 s fade-out. Killing the tweens first stops them acting on the
            // reused instance.
            DOVirtual.DelayedCall(delay + 1f / speed, () => {
                myTransform.DOKill();
                canvasGroup.DOKill();
                GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTransform);
            });
        }
    }

    public void StartAnimation(long amount, float delay) {
        if (text != null) {
            text.text = "+" + NumberToString.Format(amount);
        }
        if (textMesh != null) {
            textMesh.text = "+" + NumberToString.Format(amount);
        }
        StartAnimation(delay);
    }

    public void SetIcon(Sprite sprite) {
        if (icon != null) {
            icon.sprite = sprite;
        }
    }
}
