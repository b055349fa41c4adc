/*
 * Holds a token pool shared by the usables beneath it in the hierarchy and serves as their
 * IUsageToken. Every change goes through AvailableTokens, which reports the previous amount
 * through AvailableTokensChanged.
 */
using System;
using UnityEngine;

public class UsableCategory : MonoBehaviour, IUsageToken{
    public event Action<IUsageToken, int> AvailableTokensChanged;

    [SerializeField] private string id;
    public string Id {
        get { return id; }
    }

    public Usable[] Usables {
        // Includes inactive children and is rebuilt on every read.
        get { return GetComponentsInChildren<Usable>(true); }
    }

    private int tokens;

    public int AvailableTokens {
        get { return tokens; }
        set {
            var oldAmount = tokens;
            tokens = value;

            if (AvailableTokensChanged != null) {
                AvailableTokensChanged(this, oldAmount);
            }
        }
    }

    public void AddTokens(int num)
    {
        AvailableTokens += num;
    }

    public bool UseTokens(int num)
    {
        // When the pool is short, it is left untouched and false is returned. An exact amount
        // succeeds and leaves 0.
        if (AvailableTokens < num) {
            return false;
        }

        AvailableTokens -= num;
        return true;
    }

    public void SetPriceReductionForCategory(int reduction){
        foreach(var usable in Usables) {
            usable.TokenPriceReduction = reduction;
        }
    }
}
