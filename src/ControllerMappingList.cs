/*
 * Asset holding the set of controller mapping assets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ControllerMappingList", menuName = "ControllerMappingList")]
public class ControllerMappingList : ScriptableObject {
    public ControllerMapping[] ControllerMappings;
}
