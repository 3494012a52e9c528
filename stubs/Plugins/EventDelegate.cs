// Stand-in for NGUI's EventDelegate: a callback, or a named method of a target called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public UnityEngine.Object obj;
		public Type expectedType = typeof(void);
		object mValue;

		public object value
		{
			get { return mValue != null ? mValue : obj; }
			set { mValue = value; }
		}
	}

	public Parameter[] parameters = new Parameter[0];
	MonoBehaviour mTarget;
	MethodInfo mMethod;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// parameters gets one slot for each parameter of the target's method (any access).
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		for (Type t = target != null ? target.GetType() : null; t != null && mMethod == null; t = t.BaseType)
			mMethod = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
		if (mMethod != null)
			parameters = new Parameter[mMethod.GetParameters().Length];
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mMethod == null || mTarget == null)
			return false;
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++)
			args[i] = parameters[i] != null ? parameters[i].value : null;
		mMethod.Invoke(mTarget, args);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			// An exception from one delegate ends the loop here and skips the rest of the list;
			// NGUI's Execute catches and logs it and goes on to the next delegate.
			if (del != null)
				del.Execute();
		}
	}
}
