/*
 * Asset that picks random quotes from a fixed list plus localization keys found by probing
 * numbered keys. SearchForQuotes rebuilds the candidate list on every call. The blacklist overload
 * adds each pick to the caller's list, so repeated calls avoid earlier results. Once every
 * candidate is blacklisted, it returns an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Character Quote Definition")]
public class QuoteGenerator : ScriptableObject
{
    [SerializeField]
    private string dynamicQuoteSearch;

    [SerializeField]
    private string[] staticQuotes;

    public string RandomQuote()
    {
        List<string> quotes = SearchForQuotes();
        if (quotes.Count != 0)
        {
            return quotes[Random.Range(0, quotes.Count)];
        }

        return string.Empty;
    }

    public string RandomQuote(List<string> blacklist)
    {
        string[] candidates = (from t in SearchForQuotes()
                          where !blacklist.Contains(t)
                          select t).ToArray();
        string quote = ((candidates.Length != 0) ? candidates[Random.Range(0, candidates.Length)] : string.Empty);
        // The pick is added even when it is an empty string, so the caller's list grows on every
        // call.
        blacklist.Add(quote);
        return quote;
    }

    private List<string> SearchForQuotes()
    {
        List<string> quotes = new List<string>(staticQuotes);
        if (!string.IsNullOrEmpty(dynamicQuoteSearch))
        {
            // Probing starts at 1 and stops at the first missing key. With search "greet", where
            // greet_1 and greet_2 exist and greet_3 does not, two keys are added, and any key
            // after a gap is never found.
            int quoteNumber = 1;
            bool searching = true;
            while (searching)
            {
                string quoteKey = dynamicQuoteSearch + "_" + quoteNumber;
                if (Loca.exists(quoteKey))
                {
                    // The key itself is stored, not its localized text.
                    quotes.Add(quoteKey);
                    quoteNumber++;
                }
                else
                {
                    searching = false;
                }
            }
        }

        return quotes;
    }
}
