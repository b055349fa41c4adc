/*
 * Fetches the daily challenge from a web endpoint and expands its seed into the run's item,
 * special power, four leader buffs and two start skins. Start triggers the first pull, and the
 * coroutine parses the JSON reply. ForcePullInformation rebuilds the information from the received
 * seed, start string and version, and the property setter raises DailyInformationReceived. A
 * TimeoutTimer runs from the start of the request until a reply arrives. PrepareRunForDaily
 * switches the mode on and sets the signature and unlock filters to be ignored; DisableDailyMode,
 * which also runs whenever the "Main Menu" scene loads, undoes both.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Random = RandomNumberGeneration.Random;

public class DailyModeController : GameObjectSingleton<DailyModeController>
{
    private DailyModeInformation _currentDailyModeInformation;
    [SerializeField] private int clientVersionCode;
    [SerializeField] private string dailyInfoProvider;
    [SerializeField] private AbstractScriptableObjectList itemList;
    [SerializeField] private AbstractScriptableObjectList powerList;
    [SerializeField] private AbstractScriptableObjectList skinList;
    [SerializeField] private TimeoutTimer connectionTimeout;
    [SerializeField] private LeaderBuffTier[] tieredLeaderBoosts;

    private Coroutine currentRequest;
    [SerializeField] private RunSpecializationSignatureFilter[] signatureFilters;
    [SerializeField] private UnlockedScriptableObjectFilter[] unlockedFilters;
    public bool Active { get; private set; }
    public bool ScoreSubmissionAllowed { get; set; }
    public int ClientVersionCode => clientVersionCode;
    public TimeoutTimer ConnectionTimeout => connectionTimeout;

    public DailyModeInformation CurrentDailyModeInformation
    {
        get => _currentDailyModeInformation;
        // Subscribers only hear about non-null values, so clearing the information to null after a
        // failed request raises no event.
        private set
        {
            _currentDailyModeInformation = value;
            if (_currentDailyModeInformation != null)
            {
                DailyInformationReceived?.Invoke(_currentDailyModeInformation);
            }
        }
    }

    public event Action<DailyModeInformation> DailyInformationReceived;

    private void Start()
    {
        ForcePullInformation();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void ForcePullInformation()
    {
        pullDailyModeInformation(d =>
        {
            // Only seed, started and version are taken from the reply, and the picks are
            // recomputed locally through ModeInformationForDay. On failure the information is
            // cleared and the timeout is left running.
            CurrentDailyModeInformation = d != null ? ModeInformationForDay(d.seed, d.started, d.version) : null;
            if (d != null)
            {
                connectionTimeout.CancelTimeoutRoutine();
            }
        });
    }

    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name == "Main Menu")
        {
            DisableDailyMode();
        }
    }

    public DailyModeInformation ModeInformationForDay(int seed, string started, int version)
    {
        // The temporary object carries only the three server fields, which are all that the
        // per-day pickers read.
        var d = new DailyModeInformation {seed = seed, started = started, version = version};
        return new DailyModeInformation
        {
            seed = d.seed,
            started = d.started,
            version = d.version,
            Item = itemForDay(d),
            Power = powerForDay(d),
            LeaderBuffs = leaderBuffsForDay(d),
            StartSkins = skinsForDay(d)
        };
    }

    public void DisableDailyMode()
    {
        Active = false;
        SetIgnoreOnFilters(false);
    }

    /// <summary>
    /// Both filter arrays get the same flag: true while a daily run is prepared, false once the
    /// mode is disabled.
    /// </summary>
    void SetIgnoreOnFilters(bool ignore)
    {
        foreach (var signatureFilter in signatureFilters)
        {
            signatureFilter.IgnoreFilter = ignore;
        }

        foreach (var unlockedFilter in unlockedFilters)
        {
            unlockedFilter.IgnoreFilter = ignore;
        }
    }

    public void PrepareRunForDaily()
    {
        Active = true;
        SetIgnoreOnFilters(true);
    }

    private BaseItemDefinition itemForDay(DailyModeInformation d)
    {
        return thingForDay<BaseItemDefinition>(itemList, d, 0);
    }

    private SpecialPowerDefinition powerForDay(DailyModeInformation d)
    {
        return thingForDay<SpecialPowerDefinition>(powerList, d, 1);
    }

    /// <summary>
    /// The two skins use offsets 2 and 3, so each is drawn from a differently advanced generator;
    /// both can still land on the same skin.
    /// </summary>
    private CharacterSkinDefinition[] skinsForDay(DailyModeInformation d)
    {
        var a = thingForDay<CharacterSkinDefinition>(skinList, d, 2);
        var b = thingForDay<CharacterSkinDefinition>(skinList, d, 3);

        return new[] {a, b};
    }

    private AbstractCharacterBoostEffect[] leaderBuffsForDay(DailyModeInformation d)
    {
        if (d == null)
        {
            return null;
        }

        var buffList = new System.Collections.Generic.List<AbstractCharacterBoostEffect>();
        // Offset 2 is shared with the first start skin. A single generator then serves all four
        // tiers, and each Next call advances it.
        var rand = randomGenForRun(d, 2);
        // Reads tiers 0 to 3, so tieredLeaderBoosts needs at least four entries; one buff is
        // picked per tier.
        for (int i = 0; i < 4; i++)
        {
            var tier = tieredLeaderBoosts[i];
            var randomPart = tier.availableLeaderBuffs[rand.Next(0, tier.availableLeaderBuffs.Length)];
            buffList.Add(randomPart);
        }

        return buffList.ToArray();
        
    }

    private T thingForDay<T>(IScriptableObjectList db, DailyModeInformation d, int offset) where T : class
    {
        if (d == null)
        {
            return null;
        }

        var randomItem = randomGenForRun(d, offset);
        var pool = db.Objects<T>();
        // An empty pool throws here, since any index is out of range.
        return pool[randomItem.Next(0, pool.Length)];
    }

    /// <summary>
    /// Builds a fresh generator from the day's seed and discards offset NextDouble draws, so
    /// different picks read different points of the same seeded sequence. With offset 1, the first
    /// value is skipped. Because a new generator is made per call, a pick does not depend on which
    /// other picks ran before it.
    /// </summary>
    Random randomGenForRun(DailyModeInformation d, int offset)
    {
        var rand = new Random(d.seed);
        for (int i = 0; i < offset; i++)
        {
            rand.NextDouble();
        }

        return rand;
    }

    private void pullDailyModeInformation(Action<DailyModeInformation> callback)
    {
        // Only one request runs at a time; a newer pull stops the older coroutine, whose callback
        // then never fires.
        if (currentRequest != null)
        {
            StopCoroutine(currentRequest);
        }

        // The timer is cancelled only in ForcePullInformation's callback, after a successful
        // reply.
        connectionTimeout.StartTimeoutRoutine();
        currentRequest = StartCoroutine(asyncWebRequest(callback));
    }

    private IEnumerator asyncWebRequest(Action<DailyModeInformation> callback)
    {
        using (var wr = UnityWebRequest.Get(dailyInfoProvider))
        {
            yield return wr.SendWebRequest();
            // Network and HTTP errors both report null to the callback; the using block disposes
            // the request once the callback returns.
            if (wr.isNetworkError || wr.isHttpError)
            {
                callback.Invoke(null);
            }
            else
            {
                // JsonUtility maps the reply onto the public fields by name, such as seed, started
                // and version.
                var resultData = JsonUtility.FromJson<DailyModeInformation>(wr.downloadHandler.text);
                callback.Invoke(resultData);
            }
        }
    }
}
