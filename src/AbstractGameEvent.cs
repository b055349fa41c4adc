/*
 * Base asset for a game event that can be picked for a mission. Subclasses implement StartEvent
 * and CleanupEvent, may override SelectEvent, and may refuse some map sizes. Name and description
 * are stored as keys and returned after passing through Loca.Get. The ID is returned exactly as
 * stored.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class AbstractGameEvent : ScriptableObject, IGameEventMeta
{
    [SerializeField]
    private string _eventName;

    [SerializeField]
    private string _eventDescription;

    /// <summary>
    /// Odin checks this value in the editor with IdIsUnique and shows an error message when that
    /// check fails.
    /// </summary>
    [ValidateInput("IdIsUnique","ID has to be unique", Sirenix.OdinInspector.InfoMessageType.Error)]
    [SerializeField]
    private string _id;

    [SerializeField]
    private bool _dontShowGUI;

    public abstract void StartEvent();
    public abstract void CleanupEvent();

    /// <summary>
    /// The default accepts every map size, so subclasses override this only when they need a
    /// minimum size or another condition.
    /// </summary>
    public virtual bool SupportedByMapSize(Vector2 mapSize)
    {
        return true;
    }

    public bool Active { get; protected set; }

    /// <summary>
    /// gets called asap when the event has been selected
    /// during pre-mission phase.
    /// </summary>
    public virtual void SelectEvent()
    {
        
    }

    public string EventName
    {
        get { return Loca.Get(_eventName); }
    }

    public string EventDescription
    {
        get { return Loca.Get(_eventDescription); }
    }

    public string ID
    {
        get { return _id; }
    }

    public bool DontShowGui
    {
        get { return _dontShowGUI; }
    }
}
