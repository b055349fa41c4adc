/*
 * Difficulty panel that either shows itself or, while its selector is locked, goes straight on to
 * the meta tree panel. The start action passed to ShowDifficultyUI is kept and handed to the meta
 * panel when starting.
 */
using System;
using UnityEngine;

public class DifficultyUI : AbstractExpandablePanelWithBackground
{

    #region Methods

    private void Awake()
    {
        metaPanel = FindObjectOfType<MetaTreePanel>();
    }

    public void StartButtonClick()
    {
        // The back-selection behaviour is switched off while this panel hides and the meta panel
        // opens, then switched back on.
        SelectButtonOnPanelChange overrideBack = GetComponent<SelectButtonOnPanelChange>();
        if (overrideBack != null)
        {
            overrideBack.Disabled = true;
        }
        HidePanel();
        metaPanel.OpenWithCallback(OnStartClick);
        if (overrideBack != null)
        {
            overrideBack.Disabled = false;
        }
    }

    public void ShowDifficultyUI(Action OnStartClick)
    {
        this.OnStartClick = OnStartClick;
        if (mustBeUnlockedToShow.IsUnlocked)
        {
            ShowPanel();
        }
        else
        {
            StartButtonClick();
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private DifficultySelector mustBeUnlockedToShow;

    private Action OnStartClick;

    private MetaTreePanel metaPanel;

    #endregion Fields
}
