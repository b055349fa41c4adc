using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component with an inspector-set scaleModifier and an empty Awake.
/// </summary>
public class MobileScale : MonoBehaviour {
	[SerializeField] float scaleModifier;

	void Awake () {
	}
}
