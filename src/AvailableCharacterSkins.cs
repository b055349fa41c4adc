/// <summary>
/// Names a scriptable object database type for character skins; it adds nothing to its base.
/// </summary>
public class AvailableCharacterSkins : AbstractScriptableObjectDatabase {
    
}
