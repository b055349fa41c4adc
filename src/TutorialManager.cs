/*
 * Holds the tutorial's progress state. The live currentState starts at FirstBase and is advanced
 * by the tutorials. Completion is stored as save ints, where 1 means done and the default of 0
 * means not. Completing, skipping and resetting write to the save and raise events.
 */
using System;
using UnityEngine;

public class TutorialManager : GameObjectSingleton<TutorialManager>
{
	public static string SaveKey = "hasPlayedTutorial";

	public static string SpecSaveKey = "hasPlayedSpecTutorial";

	public static string SkippedKey = "hasSkippedTutorial";

	public bool Active;

	public TutorialState currentState;

	/// <summary>
	/// A missing key reads as 0, so a fresh save counts as incomplete.
	/// </summary>
	public static bool IsTutorialComplete => ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt(SaveKey, 0) == 1;

	public static bool IsSpecTutorialComplete => ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt(SpecSaveKey, 0) == 1;

	public event Action<bool> OnTutorialComplete;

	public event Action OnSpecTutorialComplete;

	public event Action OnTutorialReset;

	private void Start()
	{
		SetStartingState();
	}

	public void SetStartingState()
	{
		currentState = TutorialState.FirstBase;
	}

	public void SetTutorialAsSkipped()
	{
		// Skipping records the skipped key and then completes both tutorials.
		ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(SkippedKey, 1);
		SetTutorialAsComplete(true);
		SetSpecTutorialAsComplete();
	}

	public void SetTutorialAsComplete(bool skipped = false)
	{
		Active = false;
		// The event fires before SetInt, so handlers reading IsTutorialComplete still see the old
		// value.
		this.OnTutorialComplete?.Invoke(skipped);
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(SaveKey, 1);
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.Save();
	}

	public void SetSpecTutorialAsComplete()
	{
		this.OnSpecTutorialComplete?.Invoke();
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(SpecSaveKey, 1);
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.Save();
	}
	
	public void ResetTutorial()
	{
		 // Resetting clears both completion keys but leaves the skipped key and currentState
		 // untouched.
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(SpecSaveKey, 0);
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(SaveKey, 0);
		 ZENRIVAN.SaveX.SaveFactory.SaveFile.Save();
		this.OnTutorialReset?.Invoke();
	}
}
