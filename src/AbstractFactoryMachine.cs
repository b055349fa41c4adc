/*
 * Base for factory machines: it exposes the point where items appear or arrive, and a RecievedItem
 * hook that does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class AbstractFactoryMachine : MonoBehaviour
{
    [SerializeField]
    protected Transform startPoint;

    public Transform StartPoint { get => startPoint; }

    public virtual void RecievedItem(FactoryItem item)
    {
    }
}
