// Stand-in for Unity's engine (UnityEngine): Object.Instantiate. Clones a GameObject hierarchy with its
// components; serialized field values are copied, and references to objects inside the original point at
// their clones, as Unity's prefab instantiation does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);

			var map = new Dictionary<Object, Object>();
			bool was = GameObject.AssetMode;
			GameObject.AssetMode = false;
			Engine.BeginLoading();
			GameObject clone = null;
			try
			{
				clone = CloneObjects(source, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				clone.name = source.name + "(Clone)";
				Transform t = clone.transform;
				if (parent != null) t.SetParent(parent, false);
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally
			{
				GameObject.AssetMode = was;
				Engine.EndLoadingClone(clone);
			}
			return original is Component oc ? map[oc] : clone;
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType());
			// Every instance field that is not NonSerialized or readonly is copied, private ones
			// included, and objects of non-serializable classes are shared rather than copied;
			// Unity's Instantiate copies only serialized fields.
			CopyAll(original, copy, original.GetType(), new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					var cc = (Component)Activator.CreateInstance(c.GetType());
					cc.Attach(go);
					go.components.Add(cc);
					if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CloneObjects(child.gameObject, map);
				cg.transform.m_Parent = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!engineType && !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engineType, 0));
				}
			}
		}

		static void CopyAll(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map, true, 0));
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == s_Engine && t.IsValueType) return true;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool shallowClasses, int depth)
		{
			if (value == null) return null;
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, shallowClasses, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, shallowClasses, depth + 1));
				return list;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == s_Engine || t.Namespace == "System") return value;
				object boxed = value;
				CopyAll(value, boxed, t, map);
				return boxed;
			}
			if (t.IsSerializable && t.Assembly != s_Engine && depth < 8 && !typeof(Delegate).IsAssignableFrom(t))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Fields))
						if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map, shallowClasses, depth + 1));
				return copy;
			}
			return shallowClasses ? value : null;
		}
	}
}
