/*
 * Maps keyboard buttons to the usable-item UI. Category buttons step through or jump to the tab
 * toggles, and usable buttons step through or jump to the toggles of whichever usable group is
 * currently active. References are resolved one frame-length after Awake and again at every wave
 * start. The current usable toggles are cached and refreshed whenever a selection changes.
 * Selecting a tab prefers invoking its child Button so the tab's own click handling runs;
 * otherwise the toggle is simply switched on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UsableInputController : MonoBehaviour
{

    Toggle[] currentUsableToggles;
    RAGameManager gameManager;

    [SerializeField]
    private Transform tabToggleSearchArea;
    private Toggle[] tabToggles;

    private AbstractUsableToggleGenerator[] toggleGroups;

    private void Awake()
    {
        this.resolveReferences();
        this.gameManager = RAGameManager.FindInstance();
        if (this.gameManager != null)
        {
            this.gameManager.WaveStarted += this.OnWaveStarted;
        }
    }

    void resolveReferences()
    {
        // Delayed by one frame's duration, so the arrays are filled only after that delay.
        // Clearing currentUsableToggles makes the next usable press fetch toggles from the group
        // active at that moment.
        DG.Tweening.DOVirtual.DelayedCall(Time.deltaTime, () =>
        {
            this.currentUsableToggles = null;
            this.tabToggles = this.tabToggleSearchArea.GetComponentsInChildren<Toggle>(true);
            this.toggleGroups = GetComponentsInChildren<AbstractUsableToggleGenerator>(true);
        });
    }

    private void OnDestroy()
    {
        if (this.gameManager != null)
        {
            this.gameManager.WaveStarted -= this.OnWaveStarted;
        }
    }

    void OnWaveStarted(int i1)
    {
        resolveReferences();
    }

    private void Update()
    {

        if (Input.GetButtonDown("NextUsableCategory"))
        {
            changeTab(this.tabToggles, 1);
        }
        else if (Input.GetButtonDown("PreviousUsableCategory"))
        {
            changeTab(this.tabToggles, -1);
        }        
        else if (Input.GetButtonDown("NextUsable"))
        {
            if (this.currentUsableToggles == null || this.currentUsableToggles.Length == 0)
            {
                retrieveCurrentUsableToggles();
            }

            changeTab(this.currentUsableToggles, 1);
        }
        else if (Input.GetButtonDown("PreviousUsable"))
        {
            if (this.currentUsableToggles == null || this.currentUsableToggles.Length == 0)
            {
                retrieveCurrentUsableToggles();
            }

            changeTab(this.currentUsableToggles, -1);
        }
        else
        {
            // Buttons Usable1 to Usable10 map to indices 0 to 9. An index past the end selects the
            // last toggle, because activateToggle clamps.
            for (int i = 1; i <= 10; i++)
            {
                if (Input.GetButtonDown("Usable" + i))
                {
                    if (this.currentUsableToggles == null || this.currentUsableToggles.Length == 0)
                    {
                        retrieveCurrentUsableToggles();
                    }

                    activateToggle(this.currentUsableToggles, i - 1);

                }
            }

            // The loop runs up to tabToggles.Length inclusive, so one button beyond the tab count
            // is polled; changeTabToIndex ignores that extra index.
            for (int i = 0; this.tabToggles != null && i < this.tabToggles.Length + 1; i++)
            {
                if (Input.GetButtonDown("UsableCategory" + (i + 1)))
                {
                    changeTabToIndex(this.tabToggles, i);
                }
            }
        }
    }

    private void changeTab(Toggle[] toggles, int stepSize)
    {
        // With no toggle on, stepping starts from index 0: Next goes to 1, and Previous goes to
        // -1, which is ignored.
        var currentlyActiveToggle = toggles.FirstOrDefault(t => t.isOn);
        var currentIndex = 0;

        if (currentlyActiveToggle != null)
        {
            currentIndex = System.Array.IndexOf(toggles, currentlyActiveToggle);
        }

        var targetIndex = currentIndex + stepSize;

        changeTabToIndex(toggles, targetIndex);
    }

    private void changeTabToIndex(Toggle[] toggles, int targetIndex)
    {
        // Out-of-range targets do nothing, so stepping does not wrap: Next on the last tab stays
        // there.
        if (targetIndex >= toggles.Length || targetIndex < 0)
        {
            return;
        }

        Button button = toggles[targetIndex].GetComponentInChildren<Button>();
        // A disabled or non-interactable button falls back to turning the toggle on directly.
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
            this.retrieveCurrentUsableToggles();
        }
        else
        {
            activateToggle(toggles, targetIndex);
        }
    }

    private void activateToggle(Toggle[] toggles, int index)
    {
        if (toggles == null || toggles.Length == 0)
        {
            return;
        }

        // Clamped, unlike changeTabToIndex: index 12 on 4 toggles selects index 3.
        toggles[Mathf.Clamp(index, 0, toggles.Length - 1)].isOn = true;

        // Refreshes the cached usable toggles after every change, since a new tab can bring a
        // different group into the hierarchy.
        this.retrieveCurrentUsableToggles();
    }

    private void retrieveCurrentUsableToggles()
    {
        // Uses the first group that is active in the hierarchy. If none is active, the cached
        // toggles stay as they were.
        var activeToggle = this.toggleGroups.FirstOrDefault(t => t.gameObject.activeInHierarchy);

        if (activeToggle == null)
        {
            return;
        }

        this.currentUsableToggles = activeToggle.GetComponentsInChildren<Toggle>();
    }
}
