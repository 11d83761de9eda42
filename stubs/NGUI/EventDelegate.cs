// Stand-in for the NGUI UI kit's event delegate: only the members the game calls.
using System;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	private MonoBehaviour _target;

	private string _methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this._target = target;
		this._methodName = methodName;
	}

	/// <summary>
	/// Calls the named method on the target, private ones of base classes too.
	/// </summary>
	public void Execute()
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = this._target.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(this._methodName, flags);
			if (method != null)
			{
				method.Invoke(this._target, null);
				return;
			}
		}
	}
}
