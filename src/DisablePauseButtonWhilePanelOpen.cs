/*
 * Keeps the pause manager's temporary blocker count raised while the expandable panel on the same
 * object is open. The BlockingPause setter only changes the count on a real transition, so each
 * instance adds at most one blocker. Destroying the component releases it.
 */
using System.Collections;
using UnityEngine;

public class DisablePauseButtonWhilePanelOpen : MonoBehaviour
{
    private AbstractExpandablePanel panel;
    private PauseManager pauseManager;

    public bool BlockingPause
    {
        set
        {
            // Ignoring repeated values keeps the shared count balanced: setting true twice adds
            // one, not two.
            if (blockingPause == value)
            {
              return;
            }

            blockingPause = value;

            pauseManager.TemporaryPauseBlockers += blockingPause ? 1 : -1;
        }
    }

    private bool blockingPause;

    private void Awake()
    {
        pauseManager = GameObjectSingleton<PauseManager>.Instance;

        panel = GetComponent<AbstractExpandablePanel>();

        if (panel != null)
        {
            panel.OnOpenStateChanged += OnOpenStateChanged;
            OnOpenStateChanged(panel.IsExpanded);
        }
    }

    private void OnDestroy()
    {
        if (panel != null)
        {
            panel.OnOpenStateChanged -= OnOpenStateChanged;
        }

        BlockingPause = false;
    }

    private void OnOpenStateChanged(bool open)
    {
        if (open)
        {
            BlockingPause = true;
        }
        else
        {
            // Release is deferred by one frame, so pause stays blocked for the rest of the frame
            // in which the panel closed.
            StartCoroutine(deferedClose());
        }
    }

    private IEnumerator deferedClose()
    {
        yield return null;

        BlockingPause = false;
    }

}
