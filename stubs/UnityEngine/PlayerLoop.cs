// Stand-in for the Unity engine: the player loop that runs the scripts' messages frame by frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<Component> fresh = new List<Component>();
		static List<Component> unstarted = new List<Component>();
		static readonly object[] none = new object[0];

		/// <summary>
		/// Runs one frame of step seconds: the clock moves first, then Awake for the components
		/// added since the last frame, Start for those not yet started once they are enabled,
		/// Update on enabled started behaviours, then OnGUI; the frame's one-shot input is cleared
		/// at the end.
		/// </summary>
		public static void RunFrame(float step)
		{
			Time.deltaTime = step;
			Time.time += step;
			Time.realtimeSinceStartup += step;
			Input.BeginFrame();

			Component[] starting = fresh.ToArray();
			fresh.Clear();
			foreach (Component component in starting)
			{
				Invoke(component, "Awake", none);
			}
			unstarted.AddRange(starting);
			foreach (Component component in unstarted.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour == null || behaviour.enabled)
				{
					unstarted.Remove(component);
					Invoke(component, "Start", none);
				}
			}
			foreach (Component component in Running())
			{
				Invoke(component, "Update", none);
			}
			GUI.BeginFrame();
			foreach (Component component in Running())
			{
				GUI.BeginScript();
				Invoke(component, "OnGUI", none);
			}
			Input.EndFrame();
		}

		/// <summary>
		/// Forgets every object, as when a new scene loads, and lets go of the mouse and the focus.
		/// </summary>
		public static void Clear()
		{
			GameObject.all.Clear();
			fresh.Clear();
			unstarted.Clear();
			Input.touches = new Touch[0];
			Input.mouseButtonHeld = false;
			GUI.hotControl = 0;
			GUI.keyboardControl = 0;
			Input.BeginFrame();
			Input.EndFrame();
		}

		static List<Component> Running()
		{
			List<Component> running = new List<Component>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				foreach (Component component in go.components)
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour != null && behaviour.enabled && !fresh.Contains(component) && !unstarted.Contains(component))
					{
						running.Add(component);
					}
				}
			}
			return running;
		}

		/// <summary>
		/// Finds the method by name and argument count, of any visibility, walking base classes as
		/// Unity does for private messages, and calls it; what it throws reaches the caller. Tells
		/// whether there was one.
		/// </summary>
		internal static bool Invoke(Component component, string methodName, object[] args)
		{
			for (Type type = component.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length == args.Length)
					{
						try
						{
							method.Invoke(component, args);
						}
						catch (TargetInvocationException e)
						{
							ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
						return true;
					}
				}
			}
			return false;
		}
	}
}
