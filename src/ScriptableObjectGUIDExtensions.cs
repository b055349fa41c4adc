/*
 * Finds the object with a given GUID in an array of GUID-identified objects (null if none has it).
 */
using System.Linq;

public static class ScriptableObjectGUIDExtensions
{
    public static T ObjectWithGuid<T>(this T[] objects, string guid) where T : IScriptableObjectGUID
    {
        return objects.FirstOrDefault(o => o != null && o.GUID == guid);
    }
}
