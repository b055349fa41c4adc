/*
 * Draws lightning flashes: after a random wait between minTime and maxTime it sets the sprite
 * alpha to 1 and plays thunder, and Update then fades the alpha at flashFadeSpeed per second until
 * it reaches zero. Each flash starts the next wait as a new coroutine.
 */
using System.Collections;
using UnityEngine;

public sealed class Gewitter : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    
    [SerializeField]
    private float minTime;

    [SerializeField]
    private float maxTime;

    [SerializeField]
    private float flashFadeSpeed;

    [SerializeField]
    private VariableSound thunderSound;


    private bool flashFading;

    private void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(flash());
    }

    IEnumerator flash()
    {
        yield return new WaitForSeconds(Random.Range(minTime, maxTime));
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);
        flashFading = true;
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(thunderSound);
        // The chain continues while the object is active; disabling stops its coroutines and
        // OnEnable starts a new chain.
        StartCoroutine(flash());
    }

    private void Update()
    {
        if (flashFading)
        {
            float a = spriteRenderer.color.a;
            // With a speed of 2, a full flash fades out in 0.5 seconds.
            a = a - Time.deltaTime * flashFadeSpeed;
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, a);
            if (a <= 0)
            {
                flashFading = false;
                return;
            }
        }
    }

}
