/// <summary>
/// Lazily builds and caches a prestige-scaled wrapper around GameBalance.Instance. The cached
/// wrapper is rebuilt with a freshly found PrestigeManager whenever the stored one is null or has
/// been destroyed, as detected by Equals(null).
/// </summary>
public class PrestigeGameAmountMultiplicatorFactory {
    private static PrestigeGameAmountMultiplicator _instance;
    private static IPrestigeLevel prestigeInstance;
    public static PrestigeGameAmountMultiplicator Instance { get {
            if (_instance != null && prestigeInstance != null && !prestigeInstance.Equals(null)) {
                return _instance;
            }else {
                prestigeInstance = PrestigeManager.FindInstance();
                return _instance = new PrestigeGameAmountMultiplicator(prestigeInstance, GameBalance.Instance);
            }            
        } 
    }
}
