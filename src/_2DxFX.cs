/*
 * Holds only a static flag, ActiveShadow, which is true by default and shared by all code that
 * reads it.
 */
using UnityEngine;

public class _2DxFX : MonoBehaviour {
	public static bool ActiveShadow = true;

}
