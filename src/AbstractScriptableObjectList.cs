/*
 * Scriptable asset base for lists that return their objects of a requested type.
 */
using UnityEngine;

public abstract class AbstractScriptableObjectList : ScriptableObject, IScriptableObjectList
{
  public abstract T2[] Objects<T2>();

}
