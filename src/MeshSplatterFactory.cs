/*
 * Singleton that is not kept across scene loads. Each time it is enabled, it finds the scene's
 * MeshSplatterManager and exposes it.
 */
using System;
using SplatterSystem;
using UnityEngine;

public class MeshSplatterFactory : GameObjectSingleton<MeshSplatterFactory>
{
	public MeshSplatterManager MeshSplatterManager { get; private set; }

	protected override bool dontDestroyOnLoad
	{
		get
		{
			return false;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		this.MeshSplatterManager = UnityEngine.Object.FindObjectOfType<MeshSplatterManager>();
	}
}
