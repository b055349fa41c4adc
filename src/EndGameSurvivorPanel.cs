/*
 * Builds the scrolling list of survivor cards for the end screen. On GameFinished it clears old
 * entries. On a win it adds a title and cards for the living team, then always adds a title and
 * cards for dead characters, ordered by day of death. Every title and card is queued with a delay,
 * and the scroll rect is sized from the first items up to maxItemsInView. When the rating panel
 * raises OnFinishedDisplaying, ShowRating plays the queued animations one after another and turns
 * on auto scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EndGameSurvivorPanel : MonoBehaviour
{
	[Header("References")]
	[SerializeField] private EndGameSurvivorRepresentation deadSurvivorPrefab;
	[SerializeField] private EndGameSurvivorRepresentation winningSurvivorPrefab;
	[SerializeField] private Transform content;
	[SerializeField] private AutoScrollView autoScrollView;
	[SerializeField] private RectTransform scrollRectTran;
	[SerializeField] private VerticalLayoutGroup layoutGroup;

	[Header("Titles")] 
	[SerializeField] private RatingDivider winningTeamTitle;
	[SerializeField] private RatingDivider deadSurvivorsTitle;
	[SerializeField] private Transform hiddenContent;

	[Header("Item Properties")] 
	[SerializeField] private float delayBetweenItems;
	[SerializeField] private float itemHeight;
	[SerializeField] private float maxItemsInView;


	/// <summary>
	/// Holds each title or card and the wait that follows its animation start; a Dictionary rejects
	/// a duplicate key, so Cleanup must empty it before titles are added again.
	/// </summary>
	private Dictionary<AbstractRatingRepresentation, float> animationQueue = new Dictionary<AbstractRatingRepresentation, float>();

	private RAGameManager gameManager;
	private RatingPanel ratingPanel;
	private SurvivorManager survivorManager;

	/// <summary>
	/// Rects that count toward the scroll rect height; childrenAdded counts only cards, because
	/// titles bypass the limit.
	/// </summary>
	private List<RectTransform> children = new List<RectTransform>();
	private int childrenAdded;
	

	private void OnEnable()
	{
		survivorManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
		gameManager = RAGameManager.FindInstance();
		gameManager.GameFinished += GameFinished;

		ratingPanel = FindObjectOfType<RatingPanel>();
		ratingPanel.OnFinishedDisplaying += ShowRating;
		// Clears leftovers from an earlier showing and parks both titles each time the panel is
		// enabled.
		Cleanup();
	}

	private void OnDisable()
	{
		if (gameManager != null)
		{
			gameManager.GameFinished -= GameFinished;
		}

		if (ratingPanel != null)
		{
			ratingPanel.OnFinishedDisplaying -= ShowRating;
		}
	}

	private void GameFinished(bool win)
	{
		GeneratePanels(win);
	}

	public void Cleanup()
	{
		// The titles move out to hiddenContent before content's children are destroyed, so the
		// loop below does not destroy them.
		winningTeamTitle.transform.SetParent(hiddenContent);
		deadSurvivorsTitle.transform.SetParent(hiddenContent);
		
		foreach (Transform child in content)
		{
			Destroy(child.gameObject);
		}

		animationQueue.Clear();

		winningTeamTitle.Hide();
		deadSurvivorsTitle.Hide();
		
		if (autoScrollView != null)
		{
			autoScrollView.enabled = false;
		}
	}

	private void SetScrollRectSize()
	{
		// Height is top padding plus bottom padding, plus the sum of the child heights, plus
		// spacing between neighbours; padding 10+10, three 100-high children and spacing 5 give
		// 20+300+10 = 330.
		float scrollRectHeight = layoutGroup.padding.top + layoutGroup.padding.bottom;
		foreach (RectTransform child in children)
		{
			scrollRectHeight += child.sizeDelta.y;
		}

		// With zero children, spacing × (−1) would be negative, so it is clamped to 0.
		float spacing = Mathf.Clamp(layoutGroup.spacing * (children.Count - 1), 0, float.MaxValue);
		scrollRectHeight += spacing;

		Vector2 size = scrollRectTran.sizeDelta;
		size.y = scrollRectHeight;
		scrollRectTran.sizeDelta = size;
	}

	public void GeneratePanels(bool win)
	{
		Cleanup();
		childrenAdded = 0;
		children.Clear();
		
		if (win)
		{
			// Living survivors appear only on a win.
			CharacterBehaviour[] winningSurvivors = survivorManager.AliveSurvivorsInTeam.ToArray();
			if (winningSurvivors.Length >= 1)
			{
				winningTeamTitle.transform.SetParent(content);
				animationQueue.Add(winningTeamTitle, delayBetweenItems);
				TryToAddToChildrenList(winningTeamTitle.transform, true);
				// A single blacklist is passed to every quote pick in this group and kept separate
				// from the dead group's list.
				List<string> blacklist = new List<string>();
				for (int i = 0; i < winningSurvivors.Length; i++)
				{
					EndGameSurvivorRepresentation rep = PlaceRepresentation(winningSurvivorPrefab, winningSurvivors[i].Character, true);
					if (winningSurvivors[i].Character.Representation.Skin.VictoryQuoteGenerator != null)
					{
						rep.GetAndSetRandomQuote(winningSurvivors[i].Character.Representation.Skin.VictoryQuoteGenerator, blacklist);
					}
				}
			}
		}

		// Dead characters come from the run state, sorted ascending by DayDied so the earliest
		// deaths come first.
		Character[] deadSurvivors = RunStateFactory.Instance.Characters.Where(c => c.Stats.IsDead).OrderBy(c => c.Stats.DayDied).ToArray();
		if (deadSurvivors.Length >= 1)
		{
			deadSurvivorsTitle.transform.SetParent(content);
			animationQueue.Add(deadSurvivorsTitle, delayBetweenItems);
			TryToAddToChildrenList(deadSurvivorsTitle.transform, true);
			List<string> blacklist = new List<string>();
			for (int i = 0; i < deadSurvivors.Length; i++)
			{
				EndGameSurvivorRepresentation rep = PlaceRepresentation(deadSurvivorPrefab, deadSurvivors[i], false);
				if (deadSurvivors[i].Representation.Skin.MyQuoteGenerator != null)
				{
					rep.GetAndSetRandomQuote(deadSurvivors[i].Representation.Skin.MyQuoteGenerator, blacklist);
				}
			}
		}


		SetScrollRectSize();
	}

	/// <summary>
	/// Once childrenAdded reaches maxItemsInView, nothing more is added. With a limit of 3, a title
	/// is added without counting, cards one to three raise the count to 3, and a fourth card or a
	/// later title is skipped.
	/// </summary>
	private void TryToAddToChildrenList(Transform tran, bool ignoreChildCount = false)
	{
		if (childrenAdded >= maxItemsInView)
		{
			return;
		}

		children.Add(tran.GetComponent<RectTransform>());
		
		if (!ignoreChildCount)
		{
			childrenAdded++;
		}
	}

	/// <summary>
	/// Each card is instantiated under content, hidden until its animation plays, queued, and
	/// offered to the height list.
	/// </summary>
	private EndGameSurvivorRepresentation PlaceRepresentation(EndGameSurvivorRepresentation prefab, Character character, bool win)
	{
		EndGameSurvivorRepresentation survivorRepresentation =
			Instantiate(prefab, Vector3.zero, Quaternion.identity, content);
		survivorRepresentation.Hide();
		survivorRepresentation.SetSurvivor(character, win);
		animationQueue.Add(survivorRepresentation, delayBetweenItems);
		TryToAddToChildrenList(survivorRepresentation.transform);

		return survivorRepresentation;
	}


	public void ShowRating()
	{
		StartCoroutine(RatingRoutine());
		if (autoScrollView != null)
		{
			autoScrollView.enabled = true;
		}
	}

	/// <summary>
	/// Starts each queued entry with no extra delay, then waits that entry's stored delay before
	/// starting the next one.
	/// </summary>
	private IEnumerator RatingRoutine()
	{
		foreach (KeyValuePair<AbstractRatingRepresentation,float> pair in animationQueue)
		{
			pair.Key.PlayAnimation(0);
			yield return new WaitForSeconds(pair.Value);
		}
	}

}
