/*
 * Loads a named mapping asset from Resources under platformIdMappings once, at construction, and
 * hands every lookup to it.
 */
using UnityEngine;

namespace ZENRIVAN.Social
{
  public class PlatformIdMapping : IPlatformIdMapping
  {
    private readonly IPlatformIdMapping idMapping;

    public PlatformIdMapping(string idMappingDataName)
    {
      idMapping = Resources.Load<IdMappingData>($"platformIdMappings/{idMappingDataName}");
    }

    public string MapId(string id)
    {
      return idMapping.MapId(id);
    }
  }
}
