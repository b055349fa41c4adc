/*
 * Static entry points for analytics events: resource flows, progression and design events.
 * ResourceWithPresetVariables lets a caller set ItemType and ItemId beforehand. Those preset
 * values take priority over its arguments, and both are cleared after one use.
 */
using UnityEngine;

public class GameAnalyticsHelper : MonoBehaviour {
    public const string Parts = "parts";
    public const string Scrap = "scrap";
    public const string Crowbars = "crowbars";

    public static string ItemType;
    public static string ItemId;

    public static void Resource(GAResourceFlowType type, string currency, float amount, string itemType, string itemId) {
    }

    public static void ResourceWithPresetVariables(GAResourceFlowType type, string currency, float amount, string itemType = null, string id = null) {
        if (string.IsNullOrEmpty(ItemType)) ItemType = itemType;
        if (string.IsNullOrEmpty(ItemId)) ItemId = id;
        Resource(type, currency, amount, ItemType, ItemId);
        // Clearing here keeps preset values from carrying over into the next resource event.
        ItemId = null;
        ItemType = null;
    }

    public static void Progression(GAProgressionStatus progressionStatus, string prog1, string prog2 = null, string prog3 = null, int score = int.MinValue) {
    }

    public static void Design(string eventName, float value) {
    }

    public static void Design(string eventName) {
    }
}
