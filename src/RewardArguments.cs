/*
 * Reward inputs: a long amount and an optional ScriptableObject argument.
 */
using System;
using UnityEngine;

[Serializable]
public struct RewardArguments {
    public long Amount;
    public ScriptableObject ObjectArg;
}
