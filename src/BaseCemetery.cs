/*
 * Shows one grave for each dead character in the run, and reveals more graves as deaths pile up.
 * Start hooks the truck's arrival event and the food-distribution event. One frame later it hides
 * every grave instantly, then snaps in graves for characters who are already dead. Each later
 * event recounts the dead and tweens in only the difference from gravesPlaced. That counter is
 * shared state: it is both the number of graves shown and the index of the next free slot. Sprites
 * come from a generator seeded with the run seed plus the slot index, so a slot's sprite depends
 * only on those two values.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using RandomNumberGeneration;
using UnityEngine;

public class BaseCemetery : MonoBehaviour
{
    [SerializeField] private Sprite[] graveSprites;
    [SerializeField] private GameObject[] graves;
    [SerializeField] private float tweenDelay;
    [SerializeField] private float tweenDuration;
    [SerializeField] private Ease tweenEase;

    private int gravesPlaced = 0;
    private SurvivorTruck survivorTruck;
    private FoodResourceEffect foodEffect;

    // Start is called before the first frame update
    void Start()
    {
        survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        survivorTruck.OnArrivedAtBase += OnArrivedAtBase;
        
        foodEffect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FoodResourceEffect>();
        foodEffect.OnFoodDistributed += CheckAfterFoodDistributed;

        // Hiding and the initial placement run from a coroutine one frame later, rather than
        // directly inside Start.
        StartCoroutine(delayedInitialize());
    }

    private IEnumerator delayedInitialize()
    {
        yield return null;
        HideAllGraves();
        SetupInitialGraves();
    }

    private void OnDestroy()
    {
        if (survivorTruck != null)
        {
            survivorTruck.OnArrivedAtBase -= OnArrivedAtBase;
        }

        if (foodEffect != null)
        {
            foodEffect.OnFoodDistributed -= CheckAfterFoodDistributed;
        }
    }

    private void HideAllGraves()
    {
        foreach (var g in graves)
        {
            SetGrave(g, 0, false, true);
        }
    }

    private void SetupInitialGraves()
    {
        var firstWaveDead =
            RunStateFactory.Instance.Characters.Where(t => t.Stats.IsDead).ToArray();
        SetGravesTrue(firstWaveDead.Length, true);
    }

    private void OnArrivedAtBase()
    {
        var deadList = RunStateFactory.Instance.Characters.Where(t => t.Stats.IsDead).ToArray();

        // Example: 5 dead and 3 graves placed gives 2 new graves, tweened into slots 3 and 4.
        // Graves are never removed, so a count at or below gravesPlaced does nothing.
        var gravesAddedSinceWave = deadList.Length - gravesPlaced;
        if (gravesAddedSinceWave > 0)
        {
            SetGravesTrue(gravesAddedSinceWave);
        }
    }

    private void SetGravesTrue(int amount = 1, bool force = false)
    {
        // A negative amount also places nothing, because the loop body never runs.
        if (amount == 0)
        {
            return;
        }

        for (int i = 0; i < amount; i++)
        {
            // Once every slot is used, further dead characters get no grave.
            if (gravesPlaced >= graves.Length)
            {
                return;
            }
            
            // The index is passed before the increment, so it is the slot's own position in
            // graves.
            SetGrave(graves[gravesPlaced], gravesPlaced, true, force);
            gravesPlaced++;
        }
    }

    private void SetGrave(GameObject grave, int index, bool activeState, bool force = false)
    {
        if (force)
        {
            // A forced change snaps the scale. Otherwise the scale tweens after tweenDelay, while
            // SetActive below still applies immediately.
            grave.transform.localScale = activeState ? Vector3.one : Vector3.zero;
        }
        else
        {
            var scale = activeState ? Vector3.one : Vector3.zero;
            grave.transform.DOScale(scale, tweenDuration).SetEase(tweenEase).SetDelay(tweenDelay);   
        }
        
        if (activeState)
        {
            // Example: seed 1000 and index 2 seed the generator with 1002, so the same slot picks
            // the same sprite for that run seed.
            var random = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + index);
            
            grave.GetComponent<SpriteRenderer>().sprite = graveSprites[random.Next(0, graveSprites.Length)];
        }
        
        grave.SetActive(activeState);
    }

    private void CheckAfterFoodDistributed(bool characterDied)
    {
        // The characterDied flag is ignored; every distribution triggers the same recount as an
        // arrival.
        OnArrivedAtBase();
    }
}
