/*
 * A tutorial page asset with a title, content segments and an optional following page. Its read
 * state is saved as an integer keyed by the asset name, so pages with the same name share one
 * flag.
 */
using ZENRIVAN.SaveX;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Tutorial/TutorialPage")]
public class TutorialPage : ScriptableObject
{
    [SerializeField] string tutorialTitle;
    public string TutorialTitle => tutorialTitle;

    [SerializeField] TutorialSegment[] content;
    public TutorialSegment[] Content => content;

    public TutorialPage followingTutorial;

    public event Action OnTutorialFinished;

    public bool HasBeenRead
    {
        get { return SaveFactory.SaveFile.GetInt(name, 0) == 1; }
        set { SaveFactory.SaveFile.SetInt(name, value ? 1 : 0); }
    }

    /// <summary>
    /// The read flag is saved before OnTutorialFinished is raised, so listeners already see
    /// HasBeenRead as true.
    /// </summary>
    public void MarkAsRead()
    {
        HasBeenRead = true;
        OnTutorialFinished?.Invoke();
    }
}
