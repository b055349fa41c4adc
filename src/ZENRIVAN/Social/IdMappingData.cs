/*
 * Maps internal IDs to platform IDs through a table of pairs stored and edited as a Unity asset.
 * The first pair whose original matches wins, and an ID with no pair is returned unchanged.
 */
using System.Linq;
using UnityEngine;

namespace ZENRIVAN.Social
{
  [System.Serializable]
  public class MappingData
  {
    public string original;
    public string target;
  }

  [CreateAssetMenu(fileName = "Mapping Data", menuName = "Social Platform ID Mapping")]
  public class IdMappingData : ScriptableObject, IPlatformIdMapping
  {
    [SerializeField] 
    private MappingData[] mappings;
        
    public string MapId(string id)
    {
      var mapping = mappings.FirstOrDefault(m => m.original == id);
      return mapping != null ? mapping.target : id;
    }
  }
}
