/*
 * Adds its configured number of tokens to the assigned usable category whenever addTokens is
 * called.
 */
using UnityEngine;

public sealed class TokenBundle : MonoBehaviour
{
    [SerializeField] private UsableCategory category;
    [SerializeField] private int numberOfTokens;

    public void addTokens()
    {
        category.AddTokens(numberOfTokens);
    }
}
