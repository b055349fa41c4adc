/*
 * Each frame, drives the Animator's "velocity" float with the distance moved since the previous
 * frame divided by deltaTime. In local mode it tracks the grandparent's localPosition instead of
 * this transform's world position.
 */
using UnityEngine;

public sealed class MovementAnimation : MonoBehaviour
{
	private readonly int velocityAnimationId = Animator.StringToHash("velocity");

	/// <summary>
	/// Returns 0 when deltaTime is 0, such as while paused, to avoid dividing by zero. For example,
	/// moving 0.05 units in 0.02 s gives 2.5.
	/// </summary>
	private float Veloctiy
	{
		get
		{
			float deltaTime = Time.deltaTime;
			if (deltaTime == 0f)
			{
				return 0f;
			}
			return Vector2.Distance(lastPosition, myPosition) / deltaTime;
		}
	}

	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
		// Local mode reads transform.parent.parent, so the object needs two ancestors.
		this.myTransform = ((!this.useLocalPositionDifference) ? base.transform : base.transform.parent.parent);
	}

	private void Update()
	{
		this.myPosition = (this.useLocalPositionDifference ? this.myTransform.localPosition : this.myTransform.position);
		if (this.animator != null)
		{
			this.animator.SetFloat(this.velocityAnimationId, this.Veloctiy);
		}
		// Saved after SetFloat, so the next frame measures against this frame's position. On the
		// first frame lastPosition is zero, so that frame measures the distance from the origin.
		this.lastPosition = this.myPosition;
	}

	private Vector3 lastPosition;

	private Animator animator;

	private Transform myTransform;

	[SerializeField]
	private bool useLocalPositionDifference;

	/// <summary>
	/// A Vector2, so the z movement is dropped from the speed.
	/// </summary>
	private Vector2 myPosition;
}
