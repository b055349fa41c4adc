/*
 * Explodes with explosionRadius and the inherited damage, either autoDetonation seconds after
 * SetupMine starts its timer or as soon as a collider carrying an IEnemy enters its trigger.
 */
using System.Collections;
using UnityEngine;

public class Mine : Explodable
{
    [SerializeField] float autoDetonation;
    [SerializeField] bool autoSetup;
    [SerializeField] protected float explosionRadius = 2f;
    void Start()
    {
        // With autoSetup off, the timer waits for an explicit SetupMine call, and each call starts
        // another timer.
        if (autoSetup)
        {
            SetupMine();
        }
    }

    public void SetupMine()
    {
        StartCoroutine(startAutoDetonation());
    }

    IEnumerator startAutoDetonation()
    {
        yield return new WaitForSeconds(autoDetonation);
        Explode(explosionRadius, damage, null);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.GetComponent<IEnemy>() != null)
        {
            Explode(explosionRadius, damage, null);
        }
    }
}
