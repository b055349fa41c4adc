/*
 * Asset holding the pool of ticker messages. Messages returns the array itself.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LiveTickerMessages", menuName = "LiveTicker/Messages", order = 1)]
public class LiveTickerMessages : ScriptableObject
{
    [SerializeField]
    private string[] messages;

    public string[] Messages { get => messages; }
}
