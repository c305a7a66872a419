// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke, and the message methods the engine loop calls.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			Coroutine c = StartCoroutine((IEnumerator)CallByName(methodName, value));
			c.MethodName = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(routine); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }

		/// <summary>Stops the first running coroutine started by that method name.</summary>
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Calls a method of this object by name, public or not, with no or one argument.</summary>
		internal object CallByName(string methodName, object value = null)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
						continue;
					int n = m.GetParameters().Length;
					if (n == 0)
						return m.Invoke(this, null);
					// A method with one parameter gets value, which is null when Invoke or
					// InvokeRepeating calls it; Unity's Invoke calls only methods without
					// parameters.
					if (n == 1)
						return m.Invoke(this, new[] { value });
				}
			}
			return null;
		}
	}
}
