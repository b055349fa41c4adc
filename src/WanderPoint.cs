/*
 * Marks a wander destination with a designer-set priority and a limit of two claiming characters.
 * The claimer set is replaced on every enable, which drops earlier claims.
 */
using System.Collections.Generic;
using UnityEngine;

public class WanderPoint: MonoBehaviour, ICharacterTarget, ILimitedCharacterTarget
{

    private Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }

    [SerializeField] private float priority = 1f;
    public float Priority => priority;
    public Vector3 Position => myTransform.position;
    public int MaxClaims => 2;
    public HashSet<CharacterBehaviour> Claimers { get; private set; }

    private void OnEnable()
    {
        Claimers = new HashSet<CharacterBehaviour>();
    }
}
