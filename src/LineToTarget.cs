/*
 * In each LateUpdate, draws a two-point line from the owning character to its current target, or
 * to shootTargetPosition when useShootTarget is set. The line shows only when the indicator
 * setting is on, the GUI is in the Game state, the pathfinder is enabled and the character is not
 * shooting. Awake subscribes to the GUI and shooting events, and OnDestroy unsubscribes from them.
 */
using System;
using UnityEngine;

public class LineToTarget : MonoBehaviour
{
	/// <summary>
	/// Set from the GUI state. Main clears it, Game sets it, and any other state leaves it as it
	/// was.
	/// </summary>
	private bool active;

	private bool shooting;

	private CharacterBehaviour character;

	private GUIStateManager guiStateManager;

	[SerializeField]
	private LineRenderer lineRenderer = null;

	[SerializeField]
	private Color redColor;

	/// <summary>
	/// Reading LineRenderer.material gives this renderer its own material instance, so setting
	/// _Start affects only this line.
	/// </summary>
	private Material myMat;

	private static readonly int shaderStartId = Shader.PropertyToID("_Start");

	private float timeSinceLastStart;

	private IPathfinder aIPath;

	private ShootAtPlayerTarget shootAtPlayerTarget;

	public bool useShootTarget;

	public Vector3 shootTargetPosition;

	private void Awake()
	{
		aIPath = base.GetComponentInParent<IPathfinder>();
		character = base.GetComponentInParent<CharacterBehaviour>();
		shootAtPlayerTarget = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ShootAtPlayerTarget>();
		shootAtPlayerTarget.OnShootingStateUpdated += OnShootingStateUpdated;
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		myMat = lineRenderer.material;
		guiStateManager.OnStateChange += OnStateChange;
		// Applies the current state once, because the event only reports later changes.
		OnStateChange(guiStateManager.CurrentState);
	}

	private void OnDestroy()
	{
		if (guiStateManager != null)
		{
			guiStateManager.OnStateChange -= OnStateChange;
		}
		if (shootAtPlayerTarget != null)
		{
			shootAtPlayerTarget.OnShootingStateUpdated -= OnShootingStateUpdated;
		}
	}

	private void OnShootingStateUpdated(bool _shooting)
	{
		shooting = _shooting;
	}

	private void OnStateChange(GUIState state)
	{
		if (state == GUIState.Main)
		{
			active = false;
		}
		else if (state == GUIState.Game)
		{
			active = true;
		}
	}

	private void LateUpdate()
	{
		// Computed before the early returns, so switching the setting off still hides the line.
		lineRenderer.enabled = (TargetIndicatorsSetting.enableTargetIndicators && active && aIPath.enabled && !shooting);
		if (!TargetIndicatorsSetting.enableTargetIndicators)
		{
			return;
		}
		if (character == null || character.Equals(null))
		{
			return;
		}
		ICharacterTarget characterTarget = character.CurrentTarget;
		// Equals(null) also treats a destroyed Unity object as missing, which a plain reference
		// check on an interface would not catch.
		bool hasTarget = characterTarget != null && !characterTarget.Equals(null);
		if (hasTarget || useShootTarget)
		{
			Vector3 position = character.Position;
			// A live target wins over the stored shoot position.
			Vector3 targetPosition = hasTarget ? characterTarget.Position : shootTargetPosition;
			lineRenderer.positionCount = 2;
			lineRenderer.SetPositions(new Vector3[]
			{
				position,
				targetPosition
			});
			myMat.SetVector(shaderStartId, targetPosition);
			// Red only for an IEnemy target. Other targets and the shoot position get white, and
			// both ends use alpha 0.6.
			Color startColor = (characterTarget is IEnemy) ? redColor : Color.white;
			startColor.a = 0.6f;
			lineRenderer.startColor = (lineRenderer.endColor = startColor);
		}
		else
		{
			// Zero points draw nothing, even while the renderer stays enabled.
			lineRenderer.positionCount = 0;
		}
	}
}
