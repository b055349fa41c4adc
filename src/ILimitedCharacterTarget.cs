/*
 * Target with a maximum claim count and the set of characters currently claiming it.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ILimitedCharacterTarget
{
    int MaxClaims { get; }
    HashSet<CharacterBehaviour> Claimers { get; }
}
