/*
 * Caches scene lookups by type: the first request searches the scene with FindObjectOfType, and
 * later requests return the stored instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	public class SingletonLookup : GameObjectSingleton<SingletonLookup>
	{
		protected override bool dontDestroyOnLoad => false;

		private readonly Dictionary<Type, MonoBehaviour> lookup = new Dictionary<Type, MonoBehaviour>();

		public T InstanceOfType<T>() where T : MonoBehaviour
		{
			var type = typeof(T);

			if (lookup.TryGetValue(type, out var mono))
			{
				return  mono as T;
			}

			var typeInstance = FindObjectOfType<T>();

			// A failed search is not cached, so later calls search the scene again.
			if (typeInstance == null)
			{
				return null;
			}
			
			lookup.Add(type, typeInstance);

			return typeInstance;
		}
	}
