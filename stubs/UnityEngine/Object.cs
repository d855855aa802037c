// Stand-in for UnityEngine.Object: a destroyed object equals null; Instantiate clones as Unity serialises.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public class Object
	{
		static int s_nNextId;

		internal int m_nId = ++s_nNextId;
		internal bool m_bDestroyed;
		internal string m_strName = string.Empty;

		public string name
		{
			get
			{
				Component c = this as Component;
				return (object)c != null ? c.m_gameObject.m_strName : m_strName;
			}
			set
			{
				Component c = this as Component;
				if ((object)c != null)
					c.m_gameObject.m_strName = value;
				else
					m_strName = value;
			}
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_bDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y))
				return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj != null)
				Engine.s_listDestroy.Add(obj);
		}

		// Destroys the object once t seconds of game time have passed.
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
				Engine.s_listDestroyLater.Add(new KeyValuePair<Object, double>(obj, Time.s_dTime + t));
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>
		/// Marks the root of whatever hierarchy the target is in as persistent, while Unity keeps
		/// only root objects across loads and warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null)
				go = ((Component)target).m_gameObject;
			go.transform.root.gameObject.m_bPersistent = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] objs = FindObjectsOfType(type);
			return objs.Length > 0 ? objs[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.s_listObject)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.m_listComponent)
				{
					if (type.IsInstanceOfType(c))
						list.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				result.SetValue(list[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool bPlace, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject src = original as GameObject;
			if ((object)src == null && original is Component)
				src = ((Component)original).m_gameObject;
			if ((object)src == null)
			{
				// Copies a non-scene object member by member, so its lists and class fields are
				// shared with the original; Unity's Instantiate gives such an object fresh copies
				// of its serialised fields.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_nId = ++s_nNextId;
				copy.m_strName = original.m_strName + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.m_strName = src.m_strName + "(Clone)";
			clone.transform.position = bPlace ? position : src.transform.position;
			clone.transform.rotation = bPlace ? rotation : src.transform.rotation;

			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if ((object)from == null || from is Transform)
					continue;
				Component to = (Component)pair.Value;
				to.CopyFrom(from);
				if (from.GetType().Assembly != typeof(Object).Assembly)
					CopyFields(from, to, from.GetType(), map);
			}

			if (Engine.BuildMode == Engine.E_BUILD.NONE && !clone.m_bAsset)
				Engine.AwakeTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_strName);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_bActive = src.m_bActive;
			go.transform.CopyLocal(src.transform, parent);
			map[src] = go;
			map[src.transform] = go.transform;

			foreach (Component c in src.m_listComponent)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}

			foreach (Transform child in src.transform.m_listChild)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			// Only public instance fields are copied; Unity also copies private fields marked with
			// SerializeField, which here keep their constructor values.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!f.IsInitOnly && !f.IsNotSerialized && IsSerialized(f.FieldType, true))
					f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
			}
		}

		static bool IsSerialized(Type t, bool bContainer)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return bContainer && t.GetArrayRank() == 1 && IsSerialized(t.GetElementType(), false);
			if (t.IsGenericType)
				return bContainer && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerialized(t.GetGenericArguments()[0], false);
			if (t.Assembly == typeof(Object).Assembly)
				return t.IsValueType;
			return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Type t, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;

			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}

			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly)
				return value;

			if (t.IsArray)
			{
				Array src = (Array)value;
				Type elem = t.GetElementType();
				Array copy = Array.CreateInstance(elem, src.Length);
				for (int i = 0; i < src.Length; i++)
					copy.SetValue(CopyValue(src.GetValue(i), elem, map), i);
				return copy;
			}

			if (t.IsGenericType)
			{
				Type elem = t.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, elem, map));
				return copy;
			}

			object obj = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: FormatterServices.GetUninitializedObject(t);
			CopyFields(value, obj, t, map);
			return obj;
		}
	}
}
