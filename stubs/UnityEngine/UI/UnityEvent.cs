// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): events whose persistent
// calls (target GameObject, method name, optional argument) come from assets, plus listeners added in code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// One call set up in an asset: {"target": {"ref": "Path"}, "method": "Name", "arg": optional value}.
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public GameObject target;
		public string method;
		public string arg;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> calls = new List<PersistentCall>();

		/// <summary>
		/// Runs the persistent calls in order. eventArgType is null for an event without argument.
		/// </summary>
		protected void InvokePersistent(Type eventArgType, object eventArg)
		{
			if (calls == null)
				return;
			foreach (PersistentCall call in calls.ToArray())
			{
				// Like Unity, a call whose target is missing or destroyed is skipped.
				if (call == null || call.target == null || string.IsNullOrEmpty(call.method))
					continue;
				object receiver;
				object argument;
				MethodInfo method = Resolve(call, eventArgType, eventArg, out receiver, out argument);
				if (method == null)
					throw new InvalidOperationException("UnityEvent: no method '" + call.method + "' with 0 or 1 parameter"
						+ (call.arg != null ? " taking \"" + call.arg + "\"" : "")
						+ " on the components of GameObject '" + call.target.name + "'");
				object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { argument };
				method.Invoke(receiver, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		private static MethodInfo Resolve(PersistentCall call, Type eventArgType, object eventArg, out object receiver, out object argument)
		{
			var receivers = new List<object>();
			foreach (Component component in call.target.GetComponents<Component>())
				if (component != null)
					receivers.Add(component);
			receivers.Add(call.target);

			// Preference levels; each level scans all receivers in order before the next level is tried.
			// With "arg": a 1-parameter method whose parameter the text converts to.
			// Without: a 1-parameter method taking the event's argument, then a 0-parameter method.
			int levels = call.arg != null ? 1 : 2;
			for (int level = 0; level < levels; level++)
			{
				foreach (object candidate in receivers)
				{
					for (Type type = candidate.GetType(); type != null; type = type.BaseType)
					{
						foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (method.Name != call.method || method.IsGenericMethodDefinition)
								continue;
							ParameterInfo[] parameters = method.GetParameters();
							if (parameters.Length > 1)
								continue;
							if (parameters.Length == 1 && (parameters[0].ParameterType.IsByRef || parameters[0].IsOut))
								continue;
							Type parameterType = parameters.Length == 1 ? parameters[0].ParameterType : null;
							if (call.arg != null)
							{
								object converted;
								if (parameterType != null && TryConvert(call.arg, parameterType, out converted))
								{
									receiver = candidate;
									argument = converted;
									return method;
								}
								continue;
							}
							if (level == 0 && parameterType != null && eventArgType != null && parameterType.IsAssignableFrom(eventArgType))
							{
								receiver = candidate;
								argument = eventArg;
								return method;
							}
							if (level == 1 && parameterType == null)
							{
								receiver = candidate;
								argument = null;
								return method;
							}
						}
					}
				}
			}
			receiver = null;
			argument = null;
			return null;
		}

		/// <summary>
		/// Converts an asset's argument text to bool.
		/// </summary>
		internal static bool TryConvert(string text, Type type, out object value)
		{
			value = null;
			text = text.Trim();
			if (type == typeof(bool))
			{
				bool b;
				if (bool.TryParse(text, out b)) { value = b; return true; }
				return false;
			}
			return false;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>
		/// Runs the persistent calls, then the listeners added in code.
		/// </summary>
		public void Invoke()
		{
			InvokePersistent(null, null);
			foreach (UnityAction listener in listeners.ToArray())
				listener();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		/// <summary>
		/// Runs the persistent calls (a call without "arg" passes arg0 on), then the listeners added in code.
		/// </summary>
		public void Invoke(T0 arg0)
		{
			InvokePersistent(typeof(T0), arg0);
			foreach (UnityAction<T0> listener in listeners.ToArray())
				listener(arg0);
		}
	}
}
