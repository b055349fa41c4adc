/*
 * Runs the credits sequence. It hides some objects and shows others, then moves the ProCamera2D
 * target through each credit's character while tweening rotation and orthographic zoom. The
 * sequence loops until Finish restores the origin position, rotation and zoom recorded in Start.
 * Start calls Finish itself, so the scene begins in its normal state.
 */
using System.Collections;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

public class CreditsManager : MonoBehaviour
{
	[SerializeField]
	private Transform originTarget;

	private float originRotation;

	private float originZoom;

	[SerializeField]
	private float focusTime = 3f;

	[SerializeField]
	private float zoomDuration = 0.5f;

	[SerializeField]
	private GameCredit[] deadlyDaysCredits;

	[SerializeField]
	private Ease zoomEaseType;

	private Vector3 rotation = Vector3.zero;

	private Camera cam;

	private ProCamera2D proCam;

	[SerializeField]
	private GameObject[] thingsToHide;

	[SerializeField]
	private GameObject[] thingsToShow;

	private CreditDisplay creditDisplay;

	private void Start()
	{
		// Shuffles once on start by sorting on random keys in 0..Length-1; credits that draw equal
		// keys keep their relative order.
		deadlyDaysCredits = (from c in deadlyDaysCredits
			orderby Random.Range(0, deadlyDaysCredits.Length)
			select c).ToArray();
		cam = Camera.main;
		proCam = cam.GetComponent<ProCamera2D>();
		// Moves the origin target to the camera's current spot, so that Finish returns the camera
		// there.
		originTarget.transform.position = cam.transform.position;
		originRotation = cam.transform.eulerAngles.z;
		originZoom = cam.orthographicSize;
		SetObjectsVisibility(state: true);
		Finish();
	}

	public void InitiateCredits()
	{
		// Stopping first keeps a second start from running two loops at once.
		StopAllCoroutines();
		StartCoroutine(ShowAllCreditsRoutine());
	}

	private void SetObjectsVisibility(bool state)
	{
		GameObject[] toggledObjects = thingsToHide;
		foreach (GameObject thingToHide in toggledObjects)
		{
			thingToHide.SetActive(state);
		}
		toggledObjects = thingsToShow;
		foreach (GameObject thingToShow in toggledObjects)
		{
			thingToShow.SetActive(!state);
		}
	}

	private IEnumerator ShowAllCreditsRoutine()
	{
		SetObjectsVisibility(state: false);
		for (int i = 0; i < deadlyDaysCredits.Length; i++)
		{
			GameCredit credit = deadlyDaysCredits[i];
			FocusOnCredit(credit);
			RotateCamera(credit.FocusRotation);
			cam.DOOrthoSize(credit.FocusZoom, zoomDuration).SetEase(zoomEaseType);
			// A zero or negative override, including the default of -1, falls back to focusTime.
			if (credit.OverrideFocusTime > 0f)
			{
				yield return new WaitForSeconds(credit.OverrideFocusTime);
			}
			else
			{
				yield return new WaitForSeconds(focusTime);
			}
		}
		// After the last credit, a fresh routine replays the list in the same shuffled order.
		StartCoroutine(ShowAllCreditsRoutine());
	}

	private void FocusOnCredit(GameCredit credit)
	{
		proCam.RemoveAllCameraTargets();
		proCam.AddCameraTarget(credit.InGameCharacter);
		if (creditDisplay == null)
		{
			creditDisplay = Object.FindObjectOfType<CreditDisplay>();
		}
		if (creditDisplay != null)
		{
			creditDisplay.SetCredit(credit);
		}
	}

	private void RotateCamera(float targetRotation)
	{
		rotation.z = targetRotation;
		cam.transform.DORotate(rotation, zoomDuration).SetEase(zoomEaseType);
	}

	public void Finish()
	{
		StopAllCoroutines();
		SetObjectsVisibility(state: true);
		proCam.RemoveAllCameraTargets();
		proCam.AddCameraTarget(originTarget);
		RotateCamera(originRotation);
		cam.DOOrthoSize(originZoom, zoomDuration).SetEase(zoomEaseType);
	}
}
