// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get => objName; set => objName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o is null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) => EngineHost.ScheduleDestroy(obj, 0);
		public static void Destroy(Object obj, float t) => EngineHost.ScheduleDestroy(obj, t);
		// Only GameObject trees are cloned (the game instantiates nothing else).
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)EngineHost.CloneTree(original as GameObject);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool active = true;
		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			tr = (Transform)Attach(typeof(Transform));
			EngineHost.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parentT is null || tr.parentT.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			// Activating awakes behaviours not yet awoken, but no OnEnable or OnDisable is ever
			// called in this stub, unlike Unity.
			EngineHost.HierarchyChanged(this, was);
		}

		internal Component Attach(Type t)
		{
			var prev = EngineHost.pendingGo;
			EngineHost.pendingGo = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(t, true); }
			finally { EngineHost.pendingGo = prev; }
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			var c = Attach(componentType);
			if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Awake(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t) return t;
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		protected Component() { go = EngineHost.pendingGo; }
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public Camera camera => go?.GetComponent<Camera>();
		public override string name { get => go?.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		/// <summary>
		/// Only a flag here, while Unity also calls OnEnable or OnDisable on MonoBehaviours when it
		/// changes.
		/// </summary>
		public bool enabled { get => isEnabled; set => isEnabled = value; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp, le, ls = Vector3.one;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localEulerAngles { get => le; set => le = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		internal float WorldZ => le.z + (parentT is null ? 0 : parentT.WorldZ);
		public Vector3 eulerAngles
		{
			get => new Vector3(le.x, le.y, WorldZ);
			set => le = new Vector3(value.x, value.y, value.z - (parentT is null ? 0 : parentT.WorldZ));
		}
		public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 position
		{
			get => parentT is null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
		}

		/// <summary>
		/// Applies scale, then a rotation about z only, then the local position, up the parent
		/// chain, whereas Unity applies the full 3D rotation; a parent at (10,0) turned 90 degrees
		/// maps (1,0) to (10,1).
		/// </summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			var q = Rot(Vector3.Scale(p, ls), le.z) + lp;
			return parentT is null ? q : parentT.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentT is null)) p = parentT.InverseTransformPoint(p);
			p = Rot(p - lp, -le.z);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Rot(Vector3 v, float deg)
		{
			if (deg == 0) return v;
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		// Setting the parent keeps the world position, scale and z rotation.
		public Transform parent
		{
			get => parentT;
			set
			{
				var p = value;
				if (ReferenceEquals(p, parentT)) return;
				bool was = go.activeInHierarchy;
				Vector3 wp = position, ws = lossyScale;
				float wz = WorldZ;
				parentT?.kids.Remove(this);
				parentT = p;
				p?.kids.Add(this);
				lp = p is null ? wp : p.InverseTransformPoint(wp);
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				le.z = wz - (p is null ? 0 : p.WorldZ);
				EngineHost.HierarchyChanged(go, was);
			}
		}

		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
	}
}
