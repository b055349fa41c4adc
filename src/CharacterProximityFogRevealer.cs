/*
 * Watches the surviving team members and, once any of them gets close enough, activates the fog
 * remover object and removes this component. A coroutine checks every checkInterval seconds until
 * the reveal happens or the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterProximityFogRevealer : MonoBehaviour
{
    [SerializeField]
    private GameObject fogRemover;

    [SerializeField]
    private float distanceToReveal;

    [SerializeField]
    private float checkInterval = 0.2f;

    private List<CharacterBehaviour> characters;

    private SurvivorManager survivorManager;
    private Transform myTran;
    private bool checking;

    private void OnEnable()
    {
        myTran = transform;
        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;

        // Snapshot taken at enable; survivors that join later are not checked.
        characters = survivorManager.AliveSurvivorsInTeam.ToList();
        checking = true;
        StartCoroutine(CheckingRoutine());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        checking = false;
    }

    private IEnumerator CheckingRoutine()
    {
        var delay = new WaitForSeconds(checkInterval);

        while (checking)
        {
            yield return delay;

            foreach (var character in characters)
            {
                // Distance is measured on x and y only, since both positions convert to Vector2,
                // and must be strictly below distanceToReveal.
                if (character != null && !character.IsCompletelyDamaged &&
                    Vector2.Distance(myTran.position, character.transform.position) < distanceToReveal)
                {
                    Reveal();
                }
            }
        }
    }


    private void Reveal()
    {
        fogRemover.SetActive(true);
        Destroy(this);
    }
}
