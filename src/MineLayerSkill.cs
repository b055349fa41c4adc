/*
 * During running waves, drops a mine near this object at an interval that shortens with the
 * character's level; each mine hops a short way and then starts its auto-detonation timer.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MineLayerSkill : MonoBehaviour
{
    /// <summary>
    /// Level 5 gives a 20-second wait; the value is read on each loop, so a level change applies
    /// from the next cycle.
    /// </summary>
    public float Delay { get => 25 - myCharacter.Character.Stats.Level; }
    [SerializeField] Vector3 basePosition;
    [SerializeField] GameObject minePrefab;

    RAGameManager gameManager;
    CharacterBehaviour myCharacter;
    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        myCharacter = GetComponentInParent<CharacterBehaviour>();
        // Unity stops coroutines on disable, so every enable starts a fresh loop.
        StartCoroutine(layMinesRoutine());
    }

    IEnumerator layMinesRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Delay);
            if (gameManager.WaveInfo.IsWaveRunning)
            {
                var minePlaced = Instantiate(minePrefab, transform.position, Quaternion.identity);
                // The landing point lies within 0.25 units of this object.
                Vector2 rnd = Random.insideUnitCircle * 0.25f;
                Vector3 endPos = rnd + (Vector2)transform.position;
                minePlaced.transform.DOJump(endPos, 0.5f, 1, 0.25f);

                if (minePlaced.GetComponent<Mine>() is Mine mine)
                {
                    mine.SetupMine();
                }
            }
        }
    }
}
