/*
 * Declares a scene singleton with no members of its own; it is reached through its base's
 * Instance.
 */
using UnityEngine;

public class TrackingInit : GameObjectSingleton<TrackingInit> {
}
