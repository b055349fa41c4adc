/*
 * Score multiplier that rises by one on each increaseMultiplier call and falls back to 1 after
 * coolDown seconds without another increase. Each increase restarts the reset coroutine, so a
 * steady stream of hits keeps it growing.
 */
using System.Collections;
using UnityEngine;

public class Multiplier : MonoBehaviour
{
    public float Value
    {
        get => _value;
        private set
        {
            _value = value;
            fireMultiplierChanged();
        }
    }
    private float _value = 1;
    [SerializeField]
    private float coolDown = 1f;

    public delegate void OnMultiplierChanged(float newMultiplier);
    public event OnMultiplierChanged MultiplierChanged;

    public delegate void OnMultiplierReset(float lastMultiplier);
    public event OnMultiplierReset MultiplierReset;

    private Coroutine resetCoroutine;

    public void increaseMultiplier()
    {
        Value++;

        if (resetCoroutine != null)
        {
            StopCoroutine(resetCoroutine);
        }
        // For example, with coolDown 1, hits at 0 s, 0.5 s and 1.2 s give 2, 3 and 4, and the
        // value resets to 1 at 2.2 s.
        resetCoroutine = StartCoroutine(resetMultiplier());
    }

    private void fireMultiplierChanged()
    {
        if (MultiplierChanged != null)
        {
            MultiplierChanged(Value);
        }
    }

    private IEnumerator resetMultiplier()
    {
        yield return new WaitForSeconds(coolDown);

        // MultiplierReset receives the value reached before the drop, and MultiplierChanged then
        // fires with 1.
        if (MultiplierReset != null)
        {
            MultiplierReset(Value);
        }

        Value = 1;
    }
}
