/*
 * Keeps UI navigation pointing past inactive buttons. On Start, each skipper follows its
 * Selectable's navigation in all four directions and records the chain of skippers it reaches,
 * then subscribes to each one's state event. Whenever one of them is enabled or disabled, Refresh
 * points each direction at the first chain member active in the hierarchy, or at nothing. The
 * chains come from the navigation that exists at Start, before Refresh rewrites it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Controls Positional buttons that get linked to each other but should skip deactivated buttons.
/// </summary>
/// <example>
///    /-> PlayButtonOne --> PlayButtonTwo --> PlayButtonThree --\
///   |                                                                   | (If PlayButtonOne & PlayButtonTwo are deactivated selecting up from PlayButtonThree will lead to button BackButton).
///   \-> BackButton      < ---------------  BackButton       <---------/
///   
///  should be:
///   
///    /-> PlayButtonOne --> PlayButtonTwo --> PlayButtonThree --\
///   |                                                                   | (If it was correctly linked up).
///   \-> BackButton      <-- PlayButtonOne <-- PlayButtonTwo    <-- PlayButtonThree --/
/// </example>
public class DeactivatedButtonSkipper : MonoBehaviour
{
    /// <summary>
    /// One chain per direction, ordered from nearest to farthest and filled once in Start.
    /// </summary>
    private Dictionary<Direction, List<DeactivatedButtonSkipper>> selectablesChains =
        new Dictionary<Direction, List<DeactivatedButtonSkipper>>();

    /// <summary>
    /// Every skipper this one subscribed to, kept so OnDestroy can unsubscribe. A skipper reached
    /// in several directions appears once for each.
    /// </summary>
    private List<DeactivatedButtonSkipper> otherSkippers = new List<DeactivatedButtonSkipper>();
    private Selectable mySelectable;

    public event Action OnStateChanged;

    private void Start()
    {
        mySelectable = GetComponent<Selectable>();

        GatherSelectableChainInDirection(Direction.Up);
        GatherSelectableChainInDirection(Direction.Down);
        GatherSelectableChainInDirection(Direction.Left);
        GatherSelectableChainInDirection(Direction.Right);

        Refresh();
    }

    private void OnDestroy()
    {
        foreach (var other in otherSkippers)
        {
            if (other != null)
            {
                other.OnStateChanged -= Refresh;
            }
        }
    }

    private void GatherSelectableChainInDirection(Direction dir)
    {
        List<DeactivatedButtonSkipper> newList = new List<DeactivatedButtonSkipper>();
        Selectable pointer = mySelectable;
        do
        {
            var nextSelectable = FindSelectableInDirection(pointer, dir);
            if (nextSelectable != null)
            {
                var nextSkipper = nextSelectable.GetComponent<DeactivatedButtonSkipper>();
                // The walk stops at a neighbour without a skipper, at itself, or at a repeat, so
                // wrapping navigation cannot loop forever.
                if (nextSkipper != null && nextSkipper != this && !newList.Contains(nextSkipper))
                {
                    newList.Add(nextSkipper);
                    pointer = nextSelectable;
                    continue;
                }
            }

            // Any failed step ends the walk.
            pointer = null;
        } while (pointer != null);
        

        foreach (var skipper in newList)
        {
            skipper.OnStateChanged += Refresh;
            otherSkippers.Add(skipper);
        }
        selectablesChains.Add(dir, newList);
    }

    private void Refresh()
    { 
        foreach (var kvp in selectablesChains)
        {
            // Uses activeInHierarchy, so a button under an inactive parent is skipped too.
            var first = kvp.Value.FirstOrDefault(t => t.gameObject.activeInHierarchy);
            if (first == null)
            {
                // When no member of the chain is active, navigation in that direction is cleared.
                SetSelectableInDirection(kvp.Key, null);
            }
            else
            {
                var selectable = first.GetComponent<Selectable>();
                SetSelectableInDirection(kvp.Key, selectable);
            }
        }
    }

    private Selectable FindSelectableInDirection(Selectable originSelectable, Direction dir)
    {
        switch (dir)
        {
            case Direction.Up:
                return originSelectable.FindSelectableOnUp();
            case Direction.Down:
                return originSelectable.FindSelectableOnDown();
            case Direction.Left:
                return originSelectable.FindSelectableOnLeft();
            case Direction.Right:
                return originSelectable.FindSelectableOnRight(); ;
        }

        return null;
    }

    private void SetSelectableInDirection(Direction dir, Selectable selectable)
    {
        // Navigation is a struct, so it is copied, edited, and assigned back; editing only the
        // copy would change nothing.
        var nav = mySelectable.navigation;
        switch (dir)
        {
            case Direction.Up:
                nav.selectOnUp = selectable;
                break;
            case Direction.Down:
                nav.selectOnDown = selectable;
                break;
            case Direction.Left:
                nav.selectOnLeft = selectable;
                break;
            case Direction.Right:
                nav.selectOnRight = selectable;
                break;
        }

        mySelectable.navigation = nav;
    }

    /// <summary>
    /// Neighbours re-route both when this button appears and when it disappears.
    /// </summary>
    private void OnEnable()
    {
        OnStateChanged?.Invoke();
    }

    private void OnDisable()
    {
        OnStateChanged?.Invoke();
    }
}
