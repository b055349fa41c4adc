/*
 * Shows a pulsing sprite on a character while the FleeToBaseHandler in its parents is active.
 * Enabling starts endless tweens on scale and alpha, and disabling kills them. Each frame the
 * sprite's visibility follows the handler's Active flag.
 */
using DG.Tweening;
using UnityEngine;

public class FleeToBaseHandlerIcon : MonoBehaviour
{
#pragma warning disable 649
    [SerializeField]
    private SpriteRenderer sprite;
#pragma warning restore 649
    private FleeToBaseHandler fleeHandler;

    // Start is called before the first frame update
    private void Start()
    {
        this.fleeHandler = this.GetComponentInParent<FleeToBaseHandler>();
    }

    private void OnEnable()
    {
        // A loop count of -1 repeats forever, taking half a second in each direction.
        this.sprite.transform.DOScale(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        this.sprite.DOFade(0.75f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        this.sprite.transform.DOKill();
        this.sprite.DOKill();
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.fleeHandler.Active)
        {
            this.sprite.enabled = true;
        }
        else
        {
            this.sprite.enabled = false;
        }
    }
}
