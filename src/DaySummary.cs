/*
 * Fills one day's card in a run summary from a tracking package. The card shows the day's mission,
 * the survivors present that day, everything found that day and the parts count. Event missions
 * hide the day header (alpha 0), the survivor list and the parts block. The survivor and
 * found-item containers are cleared before they are filled. The selection overrides do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class DaySummary : AbstractSelectableIcon
{
	[Header("Day")]
	[SerializeField] private CanvasGroup dayObjectCanvas;
	[SerializeField] private TextMeshProUGUI dayField;

	[SerializeField] private DaySummaryFoundItem foundItemPrefab;
	[SerializeField] private Transform foundItemsContainer;
	[SerializeField] private GameObject foundItemsSpacer;
	[Header("Found Items")]
	[SerializeField] private GameObject foundItemsTitle;

	[SerializeField] private Transform missionCardContainer;
	[Header("Mission Card")]
	[SerializeField] private AbstractMissionCard missionCardPrefab;

	[Header("Parts")]
	[SerializeField] private TextMeshProUGUI partsField;
	[SerializeField] private GameObject partsObject;
	[SerializeField] private GameObject partsTitleObject;
	[SerializeField] private GameObject partsSpacerObject;

	[Header("Survivors")]
	[SerializeField] private GameObject survivorTitleObject;
	[SerializeField] private Transform survivorContainer;
	[SerializeField] private DaySummarySurvivor survivorPrefab;

	[Header("Auto Scroll")]
	[SerializeField] private AutoScrollView autoScroll;

	public void Apply(int day, DayTrackingPersistency.DayTrackingInformationPackage data)
	{
		// The day argument is zero-based, so day 0 is shown as day 1, in upper case.
		dayField.text = string.Format(Loca.Get("day_x"), day + 1).ToUpper();

		var missionCard = Instantiate(missionCardPrefab, Vector3.zero, Quaternion.identity, missionCardContainer);
		missionCard.ApplyMission(data.mission);
		missionCard.Selectable = false;
		missionCard.Disabled = true;

		var isEventMission = data.mission is GenericEventMission;

		// Stretches the card to fill its container by spanning the full anchor range with zero
		// offsets.
		var rectTransformMissionCard = missionCard.GetComponent<RectTransform>();
		rectTransformMissionCard.anchorMin = Vector2.zero;
		rectTransformMissionCard.anchorMax = Vector2.one;
		rectTransformMissionCard.offsetMin = Vector2.zero;
		rectTransformMissionCard.offsetMax = Vector2.zero;
		
		dayObjectCanvas.alpha = isEventMission? 0: 1;

		DestroyAllChildren(survivorContainer);
		survivorContainer.gameObject.SetActive(!isEventMission);
		survivorTitleObject.SetActive(!isEventMission);
		if (!isEventMission && data.characters != null)
		{
			// Character stats hold one-based days. A character is shown if found on or before
			// day+1 and either alive (-1) or died on day+1 or later. For example, with day 2:
			// found on day 3 is shown, died on day 3 is shown (and marked dead by the survivor
			// view), died on day 2 is left out.
			foreach (var character in data.characters.Where(t => t != null).Where(t => t.Stats.DayFound <= day+1).Where(t => t.Stats.DayDied == -1 || t.Stats.DayDied > day))
			{
				var survivor = Instantiate(survivorPrefab, Vector3.zero, Quaternion.identity, survivorContainer);
				survivor.ApplyCharacter(character, day);
			}
		}

		DestroyAllChildren(foundItemsContainer);
		// Set by any entry in the powers, items or weapons lists, which are added in that order.
		bool foundAnyItemsOnDay = false;

		if(data.foundPowers != null)
		{
			foreach(var power in data.foundPowers)
			{
				var foundItem = Instantiate(foundItemPrefab, Vector3.zero, Quaternion.identity, foundItemsContainer);
				foundItem.ApplyItem(power);
				foundAnyItemsOnDay = true;
			}
		}

		if(data.foundItems != null)
		{
			foreach(var item in data.foundItems)
			{
				var foundItem = Instantiate(foundItemPrefab, Vector3.zero, Quaternion.identity, foundItemsContainer);
				foundItem.ApplyItem(item);
				foundAnyItemsOnDay = true;
			}
		}

		if(data.foundWeapons != null)
		{
			foreach(var weapon in data.foundWeapons)
			{
				var foundItem = Instantiate(foundItemPrefab, Vector3.zero, Quaternion.identity, foundItemsContainer);
				foundItem.ApplyItem(weapon);
				foundAnyItemsOnDay = true;
			}
		}

		// The title and spacer are only ever hidden here, never switched back on.
		if(foundAnyItemsOnDay == false)
		{
			foundItemsTitle.SetActive(false);
			foundItemsSpacer.SetActive(false);
		}

		partsObject.SetActive(!isEventMission);
		partsTitleObject.SetActive(!isEventMission);
		partsSpacerObject.SetActive(!isEventMission);
		// The parts text is written even when an event mission hides it.
		partsField.text = data.parts.ToString();
		// Enabled only after all content has been built.
		autoScroll.enabled = true;
	}

	private void DestroyAllChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }

	public override void Deselect()
	{
	}

	public override void Highlight()
	{
	}

	public override void Select()
	{
	}
}
