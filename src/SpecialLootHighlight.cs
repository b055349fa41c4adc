/*
 * Fades rarity indicator sprites and line renderers from half transparency up to a given color,
 * optionally on Start with a preset color. Sprites tween over half a second and lines over two
 * seconds, both after a 0.1 second delay with an exponential ease. Each line tween records the
 * time it finished.
 */
using BitStrap;
using DG.Tweening;
using ZENRIVAN.SaveX;
using UnityEngine;

public sealed class SpecialLootHighlight : MonoBehaviour
{
    [SerializeField] private bool autoPlay;
    [SerializeField] private Color colorOnAutoPlay;
    bool startAnimation = false;
    float startTime = 0.0f;

    [SerializeField] private SpriteRenderer[] rarenessIndicators;
    [SerializeField] private LineRenderer[] lineRarenessIndicators;

    void Start()
    {
        if (autoPlay)
        {
            ShowSpecialLootHightlight(colorOnAutoPlay);
        }
    }

    public void ShowSpecialLootHightlight(Color color)
    {
        float delayLength = 0.1f;

        var c = color;
        Color c2 = c;
        // Example: opaque red starts as red at alpha 0.5 and ends fully opaque.
        c2.a = 0.5f;
        foreach (var renderInstance in rarenessIndicators)
        {
            renderInstance.color = c2;

            renderInstance.DOColor(c, 0.5f).SetEase(Ease.InOutExpo).SetDelay(delayLength);
        }

        foreach (var renderInstance in lineRarenessIndicators)
        {
            var from = new Color2(c2, c2);
            var to = new Color2(c, c);
            
            // A zero-length tween sets the line to its start colors before the delayed fade
            // begins.
            renderInstance.DOColor(from,from,0.0f);
            renderInstance.DOColor(from, to, 2.0f).SetEase(Ease.InOutExpo).SetDelay(delayLength).OnComplete((() =>
            {
                startAnimation = true;
                startTime = Time.time;
            }));
        }
    }

    void Update()
    {
    }
}
