// Stand-in for Easy Save 2's ES2AutoSaveManager component (ES2Init registers a type for it); it holds no auto-saves.
public class ES2AutoSaveManager : UnityEngine.MonoBehaviour
{
}
