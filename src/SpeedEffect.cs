/*
 * Leaves an afterimage trail. Every interval seconds it spawns a copy of the tracked sprite at its
 * position, showing its current frame, then fades the copy out over 0.75 s and destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class SpeedEffect : MonoBehaviour
{
    [SerializeField]
    private float interval;

    private float lastTime;

    [SerializeField]
    private SpriteRenderer sprite;

    [SerializeField]
    private SpriteRenderer spritePrefab;

    private void OnEnable()
    {
        if (sprite == null)
        {
            // Without an assigned renderer, the one on the MovementAnimation found under the
            // parent is used.
            sprite = transform.parent.GetComponentInChildren<MovementAnimation>().GetComponent<SpriteRenderer>();
        }
    }

    private void Update()
    {
        if (lastTime + interval > Time.time)
        {
            return;
        }

        var spriteP = Instantiate(spritePrefab, sprite.transform.position, sprite.transform.rotation);
        spriteP.sprite = sprite.sprite;
        spriteP.DOFade(0, 0.75f).OnComplete(() => Destroy(spriteP.gameObject));
        lastTime = Time.time;
    }
}
