/*
 * Base class for emote triggers. On Start it caches the EmoteController on the same GameObject so
 * subclasses can call it.
 */
using UnityEngine;

public abstract class AbstractEmoteController : MonoBehaviour
{

    #region Methods

    protected virtual void Start()
    {
        emoteController = GetComponent<EmoteController>();
    }

    #endregion Methods

    #region Fields

    protected EmoteController emoteController;

    #endregion Fields
}
