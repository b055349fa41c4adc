/*
 * A container that survivors open by working on it over time, then spawns its contained prefabs.
 * Loot picks the nearest visible, autonomous survivor in the team that has not already been sent
 * here, checks that it can reach this object, assigns it and forces its target here. Each
 * ContinueUnlock call adds one frame's time to the progress. Once the progress passes timeNeeded,
 * finishedLooting drops the loot and raises Looted, then either shuts the container down or resets
 * it for another round. The setters of progressedTime and Pointing keep the progress canvas in
 * step with the state. A damage subscription on the current looter cancels the job if that looter
 * is completely damaged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;


public abstract class ProgressLootable : AbstractCurrencyLoot, ISurvivorLootBlock
{

	/// <summary>
	/// True only if DoProgress ran within the last tenth of a second, so it turns false shortly
	/// after the unlock calls stop.
	/// </summary>
	public   bool IsOpeningRightNow => Time.time - lastActivityTime < 0.1f;
	public float TimeNeeded
	{
		get => timeNeeded;
		set => timeNeeded = value;
	}

	public GameObject[] ContainedPrefabs
	{
		get => containedPrefabs;
		set => containedPrefabs = value;
	}

	public float progressedTime
	{
		get => _progressedTime;
		set
		{
			// Pushes the fill fraction to the canvas, e.g. 1.5 of 3 seconds gives 0.5.
			_progressedTime = value;
			
			if (progressCanvas != null)
			{
				progressCanvas.FillPercentage = _progressedTime / timeNeeded;
			}
		}
	}

	public float Progress => progressedTime / TimeNeeded;

	private float _progressedTime;

	[SerializeField]
	private GameObject[] containedPrefabs;

	protected CharacterBehaviour currentLooter;
	private float lastActivityTime;
	public bool OpenCommand;
	[SerializeField]private LootProgressCanvas progressCanvas;

	private bool _pointing = true;
	protected bool Pointing {
		get => _pointing;
		set {
			// Unchanged values return early and do not notify the canvas. The field starts true,
			// so the Pointing = false in onEnable does reach the canvas.
			if (value == Pointing) {
				return;
			}

			_pointing = value;
			
			if (progressCanvas != null)
			{
				progressCanvas.SetPointing(_pointing);
			}
		}
	}

	[SerializeField]private VariableSound soundWhileLooting;

	public bool IsBlockedForSurvivors => true;
	[SerializeField] private float lootDropRadius = 3f;
	private SoundSpawner soundSpawner;
	private SurvivorManager survivorSpawner;

	[SerializeField]private float timeNeeded;
	[SerializeField]private bool repeatable;
	private bool playingsound;
	/// <summary>
	/// Survivors already sent to this container. They are left out of the next pick so that
	/// repeated Loot calls move through different survivors.
	/// </summary>
	protected List<CharacterBehaviour> wasTargetedBy = new List<CharacterBehaviour>();

	protected override void onEnable()
	{
		survivorSpawner = GameObjectSingleton<SurvivorManager>.Instance;
		progressedTime = 0;
		Pointing = false;
		
		soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;
		
		progressCanvas = GetComponentInChildren<LootProgressCanvas>();
	}

	public override void Loot(LootSack looter)
	{
		if (WasLootet) {
			return;
		}
		// OpenCommand works as a toggle: when it is already set, evaluate is false, so this call
		// cancels the job, releases the looter and clears Pointing.
		var evaluate = !OpenCommand;
		
		var nearestSurvivor = findNearestSurvivor();
		evaluate = evaluate && nearestSurvivor != null;
		
		if (evaluate) {
			// An unreachable survivor leaves OpenCommand unset and only shows a tooltip.
			evaluate = isPathPossibleForSurvivor(nearestSurvivor);

			if (!evaluate) {
				var mouseTooltip = GameObjectSingleton<SingletonLookup>.Instance
					.InstanceOfType<MouseTooltipBubble>();
				if (mouseTooltip != null)
				{
					mouseTooltip.ShowWorldSpaceTooltipAtMouse(Loca.Get("interface/not_reachable"), 2);
				}
			}
		}
		
		OpenCommand = evaluate;
		
		Pointing = evaluate; 
		
		// Any previous looter is released first, both when cancelling and when switching to
		// another survivor.
		if (CurrentLooter != null)
		{
			unassignCharacter(CurrentLooter);
		}
		
		if (evaluate) {

			assignLooter(nearestSurvivor);
			HandlingAssigningImpl(nearestSurvivor);
			
			nearestSurvivor?.ForceTarget(this);
			
			this.looter = looter;
			// CurrentLooter is nearestSurvivor at this point because assignLooter has just set it.
			wasTargetedBy.Add(CurrentLooter);
			
			OnLooterAssigned?.Invoke(nearestSurvivor);
		}
	}

	private bool isPathPossibleForSurvivor(CharacterBehaviour nearestSurvivor) {
		if (nearestSurvivor == null) {
			return false;
		}
		return nearestSurvivor.Position.IsReachableFrom(this.Position, -1f);
	}

	protected override void lootImpl()
	{
	}

	public event Action<ProgressLootable> Looted;
	public event Action<CharacterBehaviour> OnLooterAssigned;
	
	

	private CharacterBehaviour findNearestSurvivor()
	{
		// If no visible survivor remains outside the history, the history is cleared so every
		// alive team member can be picked again. For example, with all three survivors already
		// recorded, Except yields nothing and the history is cleared.
		if (!survivorSpawner.AliveSurvivorsInTeam.Except(wasTargetedBy ).Any(c => c.IsVisible))
		{
			wasTargetedBy.Clear();
		}
		
		// Sorts by 2D distance and takes the first one that is autonomous and visible. It returns
		// null if none qualifies, and Loot then assigns no one.
		return survivorSpawner.AliveSurvivorsInTeam.Except(wasTargetedBy ).OrderBy(s => Vector2.Distance(s.Position, transform.position))
			.FirstOrDefault(c => c.Autonomous && c.IsVisible);
	}

	/// <summary>
	/// Only shows progress and calls the hook; it does not add any progress.
	/// </summary>
	public void StartUnlock(CharacterBehaviour character) {
		
		SetProgressVisibility(true);
		onStartUnlocking(character);
	}
	
	public void ContinueUnlock() {
		if (WasLootet) {
			return;
		}
		
		SetProgressVisibility(true);
		
		Pointing = false;
		
		onUnlocking();

		DoProgress();
	}

	/// <summary>
	/// Each call adds Time.deltaTime, so the caller must call it once per frame for the progress to
	/// track real time.
	/// </summary>
	protected void DoProgress() {
		lastActivityTime = Time.time;
		progressedTime += Time.deltaTime;

		// The check is strictly greater than, so at 60 fps a two second timeNeeded completes after
		// about 121 calls.
		if (progressedTime > timeNeeded) {
			finishedLooting();
		}
	}

	protected virtual void onUnlocking()
	{
	}

	protected virtual bool destroyColiderWhenFinished => true;
	
	
	public bool Repeatable {
		get => repeatable;
		set => repeatable = value;
	}

	public CharacterBehaviour CurrentLooter => currentLooter;

	protected void finishedLooting()
	{
		SetProgressVisibility(false);

		if (progressCanvas != null)
		{
			progressCanvas.FillPercentage = 0;
		}

		// WasLootet makes Loot and ContinueUnlock ignore calls until a repeatable container resets
		// it below.
		WasLootet = true;
		Pointing = false;
		
		PlayLootSound();
		
        foreach (var containedPrefab in containedPrefabs)
        {
            // Each non-null entry spawns one object within lootDropRadius, so a prefab listed
            // three times drops three times.
            if (containedPrefab != null)
            {
                SpawnPrefabsInRadius.SpawnPrefabs(myTransform.position, 1, new GameObject[] { containedPrefab.gameObject }, 
                    lootDropRadius, false);
            }
        }

		myTransform.DOShakeScale(.25f,.2f);
		
		if (progressCanvas != null)
		{
			progressCanvas.PlayParticles();
		}
		
		Looted?.Invoke(this);
		
		// A single-use container loses its colliders when the override allows it, releases its
		// looter and calls the hook. A repeatable one falls through, keeps its looter and restarts
		// from zero.
		if (!Repeatable) {

			if (destroyColiderWhenFinished)
			{
				foreach (var childCollider in GetComponentsInChildren<Collider2D>())
				{
					Destroy(childCollider);
				}
			}
			
			if (CurrentLooter != null)
			{
				unassignCharacter(CurrentLooter);
			}
			
			onFinishedLooting();

			return;
		}

		SetProgressVisibility(true);
		
		if (progressCanvas != null)
		{
			progressCanvas.FillPercentage = 0;
		}

		progressedTime = 0;
		WasLootet	   = false;
	}

	protected void SetProgressVisibility(bool visible) {
		if (progressCanvas != null)
		{
			progressCanvas.SetVisible(visible);
			progressCanvas.SetActiveLooting(visible);
		}

		if (soundWhileLooting != null) {
			if (visible) {
				// playingsound stops a second sound loop from starting while one already runs.
				if (!playingsound) {
					StartCoroutine(LootingSoundRoutine());
					playingsound = true;
				}
			}
			else {
				// This stops every coroutine on this component, not only the sound loop.
				StopAllCoroutines();
				playingsound = false;
			}
		}
	}

	protected virtual void onFinishedLooting()
	{
	}

	protected virtual void onStartUnlocking(CharacterBehaviour character) {
	}

	public virtual void HandlingQuittedBy(CharacterBehaviour characterResponsibleFor)
	{
		unassignCharacter(characterResponsibleFor);
		HandlingQuittetByImpl(characterResponsibleFor);
		if (currentLooter == null) {
			OpenCommand = false;
			Pointing = false;
		}
	}

	protected virtual void HandlingQuittetByImpl(CharacterBehaviour characterResponsibleFor)
	{
	}

	protected void assignLooter(CharacterBehaviour looter) {
		currentLooter = looter;
		// The lock and the damage subscription are removed again by unassignCharacter.
		looter.AutonomousLocks.Add(this);
		if (currentLooter != null) {
			currentLooter.ReceivedDamage += OnCurrentLooterDamaged;
		}
	}
	protected virtual void HandlingAssigningImpl(CharacterBehaviour characterResponsibleFor)
	{
	}

	protected void unassignCharacter(CharacterBehaviour character) {
		
		// Unsubscribes from currentLooter, which may be a different character from the one being
		// released.
		if (currentLooter != null) {
			currentLooter.ReceivedDamage -= OnCurrentLooterDamaged;
		}
		
		character.AutonomousLocks.Remove(this);

		// Only a character that still targets this container loses its target and hides the
		// progress.
		if (!IsCharacterTargetingMe(character))
		{
			return;
		}

		character.ForceTarget(null);
		SetProgressVisibility(false);
	}
	protected bool IsCharacterTargetingMe(CharacterBehaviour character)
	{
		if (character == null) {
			return false;
		}
		return this == character.CurrentTarget;
	}

	private void OnCurrentLooterDamaged(IDamagable arg1, Damage arg2) {
		// Only a completely damaged looter cancels the job. The currentLooter field itself keeps
		// its value.
		if (!currentLooter.IsCompletelyDamaged) {
			return;
		}
		SetProgressVisibility(false);
		CharacterDiedImpl();
		OpenCommand = false;
		Pointing = false;
		currentLooter.ReceivedDamage -= OnCurrentLooterDamaged;
	}

	protected virtual void CharacterDiedImpl() {
	}

	IEnumerator LootingSoundRoutine() {
		// Replays the sound after each clip ends, until SetProgressVisibility(false) stops it.
		while(true) {
			var source = soundSpawner.PlaySound(soundWhileLooting, transform.position);
			yield return new WaitForSeconds(source.clip.length);
		}
	}
}
