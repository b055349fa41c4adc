/*
 * Every frame, in the editor too, sets a material float to an animation curve sampled at time
 * times Speed, then scaled by Mul.
 */
using UnityEngine;

[ExecuteInEditMode]
public class _2DC_ShaderLerpDemo : MonoBehaviour {

	public Material mat;
	public string variable;

	public float Mul = 1;
	public float Speed = 1;
	public AnimationCurve anm;

	void Start ()
	{
	}
	
	
	void Update ()
	{
		if(mat != null)
		{
			// Changes material shader float property.
			mat.SetFloat(variable,anm.Evaluate(Time.time * Speed) * Mul);
		}
	}
}
