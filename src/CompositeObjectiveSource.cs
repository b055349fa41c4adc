/*
 * Combines several simple sources into one: a draw asks each sub-source in order and returns the
 * first objective found, while ID lookup, ignore lists and initialization are forwarded to every
 * sub-source.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Composite Source")]
public class CompositeObjectiveSource : ScriptableObject, ICompositeObjectiveSource, IGameObjectiveSource, IIgnoreSubsource
{
    [SerializeField] public string id;
    private IGameObjectiveSource sourceToIgnoreOnNextDraw;
    [SerializeField] private SimpleObjectiveSource[] subSources;

    public IGameObjectiveSource[] Sources => subSources;

    public IGameObjectiveSource LastSource { get; private set; }

    public IGameObjective GetNextObjective()
    {
        // A source named through IgnoreOnNextDraw is skipped for this draw.
        var availableSources = subSources.Where(s => s != sourceToIgnoreOnNextDraw).ToArray();
        if (availableSources.Length == 0)
        {
            return null;
        }

        // The query is lazy, so FirstOrDefault stops asking sources after the first one that
        // returns an objective; later sources are not drawn from.
        var sourcesResults = availableSources.Select(s => new {source = s, obj = s.GetNextObjective()});

        var target = sourcesResults.FirstOrDefault(r => r.obj != null);

        if (target == null)
        {
            return null;
        }

        var source = target.source;
        // The skip is cleared only when a draw succeeds; a failed draw keeps it for the next call.
        sourceToIgnoreOnNextDraw = null;
        LastSource = source;
        
        return source == null ? null : target.obj;
    }

    public IGameObjective FindObjective(string Id)
    {
        return subSources.Select(s => s.FindObjective(Id)).FirstOrDefault(s => s != null);
    }

    public void Ignore(string[] objectives)
    {
        foreach (var source in subSources)
        {
            source.Ignore(objectives);
        }
    }

    public void Initialize()
    {
        foreach (var source in subSources)
        {
            source.Initialize();
        }
    }

    public void IgnoreOnNextDraw(IGameObjectiveSource source)
    {
        sourceToIgnoreOnNextDraw = source;
    }
}
