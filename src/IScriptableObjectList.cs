/// <summary>
/// Returns its objects as an array of the requested type.
/// </summary>
public interface IScriptableObjectList {
    T2[] Objects<T2>();
}
