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
        List<string> list = SearchForQuotes();
        if (list.Count != 0)
        {
            return list[Random.Range(0, list.Count)];
        }

        return string.Empty;
    }

    public string RandomQuote(List<string> blacklist)
    {
        string[] array = (from t in SearchForQuotes()
                          where !blacklist.Contains(t)
                          select t).ToArray();
        string text = ((array.Length != 0) ? array[Random.Range(0, array.Length)] : string.Empty);
        blacklist.Add(text);
        return text;
    }

    private List<string> SearchForQuotes()
    {
        List<string> list = new List<string>(staticQuotes);
        if (!string.IsNullOrEmpty(dynamicQuoteSearch))
        {
            int num = 1;
            bool flag = true;
            while (flag)
            {
                string text = dynamicQuoteSearch + "_" + num;
                if (Loca.exists(text))
                {
                    list.Add(text);
                    num++;
                }
                else
                {
                    flag = false;
                }
            }
        }

        return list;
    }
}
