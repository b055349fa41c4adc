/*
 * Scatters a batch of coloured pixel sprites from one point across a range of angles, using pooled
 * instances. Each pixel moves outward over a short random time and returns to the shared blood
 * pool after a random lifetime. Pixels earlier in the batch get a stronger push, because the force
 * shrinks with each pixel's position in the list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class PixelExplosion : MonoBehaviour
{
    public SpriteRenderer pixelPrefab;
    public float amountInPixels = 100f;
    public float maxForceRandom = 3;
    public float maxLifeTime = 2;
    public float minForceRandom = 0.5f;
    public float minLifeTime = 0.5f;
    public float maxPixelScale = 1.5f;
    public float minPixelScale = 0.8f;

    public float maxPercentage = 1.1f;
    public float maxRadius = 0.8f;
    public float maxTimeForSpread = 0.2f;


    [FormerlySerializedAs("bloodColors")]
    public Color[] possibleColors = { Color.red };

    public float minPercentage = 0.9f;
    public float minRadius = 0.6f;
    public float minTimeForSpread = 0.1f;

    public void Explode(Vector3 startPosition, float minAngle, float maxAngle, float percentage = 1f)
    {
        Transform[] transforms = generatePixels(percentage);
        float maxChild = transforms.Length;
        float iteration = 0;

        foreach (Transform pTransform in transforms)
        {
            pTransform.position = startPosition;
            // iteration / maxChild runs from 0 up to just below 1 across the batch.
            Vector3 finalPosition = startPosition + calculateDisplacementAfterMovement(minAngle, maxAngle, iteration / maxChild);

            pTransform.DOMove(finalPosition, calculateTime()).SetEase(Ease.InOutExpo);

            DOVirtual.DelayedCall(Random.Range(minLifeTime, maxLifeTime), () =>
            {
                // The pixel may have been destroyed before this delayed call runs.
                if (pTransform == null)
                {
                    return;
                }

                PixelBloodRecycling.bloodPool.ReturnInstance(pTransform);
            });

            iteration += 1;
        }
    }

    private Transform[] generatePixels(float percentage)
    {
        // Example: 100 pixels with a random factor of 0.9 to 1.1 and percentage 0.5 gives 45 to 55
        // pixels, rounded down.
        int pixelsAmount = (int) (amountInPixels * Random.Range(minPercentage, maxPercentage) * percentage);
        Transform[] transforms = new Transform[pixelsAmount];

        for (int i = 0; i < pixelsAmount; i++)
        {
            Transform pTransform = PixelBloodRecycling.bloodPool.RequestInstance(pixelPrefab.transform);
            pTransform.GetComponent<SpriteRenderer>().color = possibleColors[Random.Range(0, possibleColors.Length)];
            transforms[i] = pTransform;

            // This multiplies the instance's current scale rather than setting an absolute value.
            pTransform.localScale *= Random.Range(minPixelScale, maxPixelScale);
        }

        return transforms;
    }

    private Vector3 calculateDisplacementAfterMovement(float minAngle, float maxAngle, float percentage)
    {
        float angle = Random.Range(minAngle, maxAngle);
        // The exponential ease-out turns list position into a falloff: 0 gives full force and
        // values near 1 give almost none.
        float invertedPercentage = 1f - GoEaseExponential.EaseOut(percentage, 0f, 1, 1);
        float force = Random.Range(invertedPercentage * minForceRandom, invertedPercentage * maxForceRandom) * Random.Range(minRadius, maxRadius);

        return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * force;
    }

    private float calculateTime()
    {
        return Random.Range(minTimeForSpread, maxTimeForSpread);
    }
}
