// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, MonoBehaviour
// with its lifecycle, coroutines and Invoke (run by EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// Destruction happens at once and OnDestroy is never called, unlike Unity, whose Destroy
		/// takes effect at the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					EngineLoop.Deactivate(go);
				go.Destroyed();
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				EngineLoop.roots.Remove(go);
			}
			else if (obj is MonoBehaviour b)
			{
				b.StopAllCoroutines();
				if (b.enabledState)
				{
					b.enabledState = false;
					EngineLoop.Call(b, "OnDisable");
				}
				b.destroyed = true;
				b.gameObject.components.Remove(b);
				EngineLoop.behaviours.Remove(b);
			}
		}

		public override string ToString()
		{
			return name;
		}

		// as in Unity, a destroyed object compares equal to null
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.destroyed;
			bool yNull = y is null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public Transform transform { get; }

		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
			// Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			EngineLoop.roots.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (EngineLoop.loading || wasActive == activeInHierarchy)
				return;
			if (value)
				EngineLoop.Activate(this);
			else
				EngineLoop.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			component.gameObject = this;
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Unity's serializer: public lists and strings are never null
				if (field.GetValue(component) != null)
					continue;
				if (field.FieldType == typeof(string))
					field.SetValue(component, "");
				else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
			}
			components.Add(component);
			if (component is MonoBehaviour b)
			{
				EngineLoop.behaviours.Add(b);
				if (!EngineLoop.loading && activeInHierarchy)
					EngineLoop.Activate(this);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		internal void Destroyed()
		{
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b)
					EngineLoop.behaviours.Remove(b);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Destroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentTransform;

		/// <summary>
		/// The local position is kept, so the world position changes, unlike Unity's SetParent,
		/// which by default keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				EngineLoop.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				EngineLoop.roots.Add(gameObject);
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			// The world position here only adds the parents' positions, while Unity also applies
			// the parents' rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles
		{
			// eulerAngles here is the local rotation, unlike Unity, where it is the world rotation
			// including the parents'.
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Quaternion rotation
		{
			get { return new Quaternion(localEulerAngles); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public void Rotate(Vector3 eulers)
		{
			localEulerAngles = localEulerAngles + eulers;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}
	}

	public class RectTransform : Transform
	{
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> routine = new Stack<IEnumerator>();
		internal double resumeTime;
		internal int yieldFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, enabledState, started;
		readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal bool IsRunning => !destroyed && enabledState && gameObject.activeInHierarchy;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.routine.Push(routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine == null)
				throw new NullReferenceException("routine is null");
			coroutines.Remove(coroutine);
		}

		public void StopAllCoroutines()
		{
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add((EngineLoop.time + time, this, methodName));
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutines.Contains(coroutine) || coroutine.yieldFrame >= EngineLoop.frame || coroutine.resumeTime > EngineLoop.time + 1e-9)
					continue;
				Advance(coroutine);
			}
		}

		// Runs the coroutine to its next yield: null or a number waits a frame, WaitForSeconds waits game time,
		// a nested IEnumerator runs first.
		void Advance(Coroutine coroutine)
		{
			while (coroutine.routine.Count > 0)
			{
				IEnumerator top = coroutine.routine.Peek();
				bool more = false;
				EngineLoop.Guard(() => more = top.MoveNext());
				if (!coroutines.Contains(coroutine))
					return;
				if (!more)
				{
					coroutine.routine.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					coroutine.routine.Push(nested);
					continue;
				}
				coroutine.yieldFrame = EngineLoop.frame;
				coroutine.resumeTime = top.Current is WaitForSeconds wait ? EngineLoop.time + wait.seconds : 0;
				return;
			}
			coroutines.Remove(coroutine);
		}
	}
}
