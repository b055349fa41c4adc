/*
 * A list that wraps another list and narrows its objects with a subclass-defined predicate, while
 * still exposing the unfiltered input.
 */
using System.Linq;
using UnityEngine;

public abstract class AbstractObjectListFilter : AbstractScriptableObjectList
{
    [SerializeField]
    AbstractScriptableObjectList input;
    
    protected abstract bool Filter<T2>(T2 elem);
    public override T2[] Objects<T2>()
    {
        return input.Objects<T2>().Where(Filter).ToArray();
    }

    public T2[] UnfilteredObjects<T2>()
    {
        return input.Objects<T2>().ToArray();
    }
}
