using System.Linq;
using UnityEngine;

/// <summary>
/// Abstract super class for an editor managed database of Items. It implements a simple mehtod to fetch the objects
/// it actually holds.
/// </summary>
public abstract class AbstractScriptableObjectDatabase : AbstractScriptableObjectList, IInternalRefresh
{
  /// <summary>
  /// Flag to determine whether the cache should auto-refresh or if a developer has to manually refresh
  /// every time they add/remove items to the database.
  /// </summary>
  [SerializeField]
  private bool autoRefresh = true;

  [SerializeField]
  protected ScriptableObject[] objects;

  /// <summary>
  /// Returns Objects of generic type in the database.
  /// </summary>
  /// <typeparam name="T2">Should be the same as the class of the generic variant of this database. Otherwise
  /// nothing will be found.</typeparam>
  /// <returns>The objects of type T2 in this database.</returns>
  public override T2[] Objects<T2>()
  {
    return objects.OfType<T2>().ToArray();
  }
}
