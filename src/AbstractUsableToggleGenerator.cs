/*
 * Builds a strip of toggle tiles for a set of Usable objects, which a subclass supplies through
 * findUsables, and rebuilds it whenever the game manager reports a wave start. Start caches the
 * usables and subscribes to WaveStarted, and it builds at once if a wave is already running;
 * OnDestroy drops the subscription. Each rebuild clears the target, then adds one empty tile, one
 * toggle per usable that no lock hides, and twenty more empty tiles.
 */
using System.Linq;
using UnityEngine;

public abstract class AbstractUsableToggleGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject emptyPrefab;

    private RAGameManager gameManager;

    [SerializeField]
    private Transform targetTransform;
    [SerializeField]
    private GameObject togglePrefab;
    [SerializeField]
    private bool autoSelectToggle = true;

    protected Usable[] usables;

    /// <summary>
    /// Called once in Start; the returned array is cached in usables and reused on every rebuild.
    /// </summary>
    protected abstract Usable[] findUsables();

    private void Start()
    {
        if (targetTransform == null)
        {
            targetTransform = transform;
        }

        usables = findUsables();

        gameManager = RAGameManager.FindInstance();

        if (gameManager != null)
        {
            gameManager.WaveStarted += OnWaveStarted;

            if (gameManager.WaveInfo != null && gameManager.WaveInfo.IsWaveRunning)
            {
                OnWaveStarted(gameManager.WaveInfo.WaveNumber);
            }
        }

        onStart();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }
    }

    protected virtual void onStart()
    {

    }

    private void OnWaveStarted(int i1)
    {
        // The object is switched on during the rebuild so that, when its parents are active, the
        // auto-select step finds the first toggle active in the hierarchy; the previous state is
        // restored afterwards.
        var prevActive = gameObject.activeSelf;
        gameObject.SetActive(true);

        setupToggles();

        gameObject.SetActive(prevActive);
    }

    protected void setupToggles()
    {
        clearTransform();

        createEmptyTile();

        setupUI();

        const int emptyTileCount = 10 * 2;
        for (var i = 0; i < emptyTileCount; i++)
        {
            createEmptyTile();
        }
    }

    protected virtual void setupUI()
    {
        foreach (var usable in usables)
        {
            createToggleForUsable(usable);
        }

        if (!autoSelectToggle)
        {
            return;
        }

        var t = targetTransform.GetComponentsInChildren<UnityEngine.UI.Toggle>(true).FirstOrDefault();

        if (t != null)
        {
            t.isOn = t.gameObject.activeInHierarchy;
        }
    }

    private void createEmptyTile()
    {
        Instantiate(emptyPrefab, targetTransform);
    }

    private void clearTransform()
    {
        // The children are copied to a list first, because detaching each one changes the
        // collection being walked. Detaching them before the deferred Destroy keeps the old tiles
        // out of the target while the new ones are built in the same frame.
        foreach (Transform ts in targetTransform.Cast<Transform>().ToList())
        {
            ts.SetParent(null, false);
            Destroy(ts.gameObject);
        }
    }

    protected void createToggleForUsable(Usable u)
    {
        if (isUsableHidden(u))
        {
            return;
        }

        var newTile = Instantiate(togglePrefab, targetTransform);
        var toggleInstance = newTile.GetComponentInChildren<AbstractToggleInstanceForUsable>();

        toggleInstance.Setup(u);
    }

    private bool isUsableHidden(Component usable)
    {
        var locks = usable.GetComponents<IUsableLock>();

        return locks != null && locks.Any(e => e.IsLocked);
    }
}
