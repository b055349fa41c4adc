/// <summary>
/// ScriptableObject GUID getter with a setter named __SetGUID.
/// </summary>
public interface IScriptableObjectGUID {
    string GUID {
        get;
    }

    void __SetGUID(string guid);
}
