/*
 * Drives the base's day and night look through Animator parameters and fades the sun-shaft
 * sprites. Start hooks the truck's arrival event and calls SunUp; each later arrival calls SunUp
 * again after one second. SunUp sets daytime. When the weather manager reports no weather, it then
 * waits sunShaftStartDelay and starts each shaft fading in with a staggered delay before looping.
 * SunDown clears daytime and fades every shaft out over 0.1 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BaseOverlayController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] sunshafts;
    [SerializeField] private Animator nightAnimator;

    [SerializeField] private float sunShaftStartDelay = 1f;
    [SerializeField] private float minFade = 0.5f;
    [SerializeField] private float minLoopDuration = 2.2f;
    [SerializeField] private float loopDurationIncrease = 0.8f;

    private SurvivorTruck truck;
    private WeatherManager weatherManager;

    public void SetPermanentNight()
    {
        nightAnimator.SetBool("permanentNight", true);
        nightAnimator.SetBool("daytime", false);
    }

    void Start()
    {
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnArrivedAtBase += OnArrivedAtBase;
        weatherManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeatherManager>();

        SunUp();
    }

    void OnDestroy()
    {
        if (truck != null)
        {
            truck.OnArrivedAtBase -= OnArrivedAtBase;
        }
    }

    private void OnArrivedAtBase()
    {
        DOVirtual.DelayedCall(1, () => { SunUp(); });
    }

    public void SunUp()
    {
        nightAnimator.SetBool("daytime", true);
        
        if (!weatherManager.HasWeather)
        {
            // The index is declared inside SunUp, so each call restarts the stagger from zero; the
            // lambda advances it once per shaft.
            var index = 0;
            DOVirtual.DelayedCall(sunShaftStartDelay, () =>
            {
                foreach (var s in sunshafts)
                {
                    // Example: with increase 0.8 and minimum 2.2, shaft 0 starts at once with a
                    // 2.2 s loop, shaft 1 after 0.8 s with 3.0 s, and shaft 2 after 1.6 s with 3.8
                    // s.
                    StartAnimatingSunShaft(s, loopDurationIncrease * index, minLoopDuration + (loopDurationIncrease * index));
                    index++;
                }
            });
        }
    }

    public void SunDown(bool force = false)
    {
        if (force)
        {
            // The forcenight trigger is set only when forced; daytime is cleared in both cases.
            nightAnimator.SetTrigger("forcenight");
        }

        nightAnimator.SetBool("daytime", false);

        foreach (var s in sunshafts)
        {
            // Killing the renderer's tweens stops the infinite loop before the fade-out starts.
            s.DOKill();
            s.DOFade(0, 0.1f);
        }
    }

    private void StartAnimatingSunShaft(SpriteRenderer renderer, float initialDelay, float loopDuration)
    {
        renderer.DOFade(1, loopDuration).SetDelay(initialDelay).OnComplete(() => { LoopSunShaft(renderer, loopDuration); });
    }

    private void LoopSunShaft(SpriteRenderer renderer, float loopDuration)
    {
        // -1 loops forever, and Yoyo swings the alpha between minFade and 1.
        renderer.DOFade(minFade, loopDuration).SetLoops(-1, LoopType.Yoyo);
    }
}
