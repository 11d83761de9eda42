using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kept instance per script class, made on first request.
/// </summary>
public static class Singleton
{
	private static Dictionary<string, Component> instances = new Dictionary<string, Component>();

	public static Component getInstance(string className)
	{
		Component instance;
		// A destroyed instance compares equal to null and is made again.
		if (!Singleton.instances.TryGetValue(className, out instance) || instance == null)
		{
			GameObject go = new GameObject(className);
			UnityEngine.Object.DontDestroyOnLoad(go);
			instance = go.AddComponent(Type.GetType(className));
			Singleton.instances[className] = instance;
		}
		return instance;
	}
}
