/// <summary>
/// Lazily builds and caches a PrestigeBasedDamageMultiplier. The cache is returned only while the
/// stored prestige source is non-null and is not a destroyed Unity object, which is what the
/// Equals(null) check detects; otherwise it finds the PrestigeManager again and builds a fresh
/// multiplier.
/// </summary>
public class PrestigeBasedDamageMultiplierFactory {
    private static PrestigeBasedDamageMultiplier _instance;
    public static PrestigeBasedDamageMultiplier Instance { get {
            if(_instance != null) {
                if(prestigeLevel != null) {
                    if(!prestigeLevel.Equals(null)) {
                        return _instance;
                    }
                }
            }
            prestigeLevel = PrestigeManager.FindInstance();
            _instance = new PrestigeBasedDamageMultiplier(prestigeLevel);
            return _instance;
        }
    }
    private static IPrestigeLevel prestigeLevel;
}
