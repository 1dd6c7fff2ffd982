// The start's small toolkit for making objects as the scenes and prefabs would hold them:
// children by path, components, fields set by name (private serialized ones too), layers and tags.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
    const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

    /// <summary>A game class by name (src/ or the engine stand-in), or null.</summary>
    public static Type GameType(string name)
    {
        Type type;
        if (s_Types.TryGetValue(name, out type))
        {
            return type;
        }
        type = typeof(Stage).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + name);
        s_Types[name] = type;
        return type;
    }

    /// <summary>A new object with the components, under the parent (keeping its local place).</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        foreach (Type t in components)
        {
            if (t != null && go.GetComponent(t) == null)
            {
                go.AddComponent(t);
            }
        }
        return go;
    }

    /// <summary>A prefab asset: not in the scene, woken only when instantiated.</summary>
    public static GameObject Asset(string name, params Type[] components)
    {
        bool was = GameObject.AssetMode;
        GameObject.AssetMode = true;
        try
        {
            return Make(name, null, components);
        }
        finally
        {
            GameObject.AssetMode = was;
        }
    }

    /// <summary>The child at the path ("A/B/C"), made where missing, with the components on the last one.</summary>
    public static GameObject Child(GameObject parent, string path, params Type[] components)
    {
        Transform t = parent.transform;
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            Transform next = t.Find(parts[i]);
            if (next == null)
            {
                // Under a prefab the child is part of the asset, under a scene object part of the scene: SetParent sees to it.
                next = Make(parts[i], t).transform;
            }
            t = next;
        }
        foreach (Type c in components)
        {
            if (c != null && t.gameObject.GetComponent(c) == null)
            {
                t.gameObject.AddComponent(c);
            }
        }
        return t.gameObject;
    }

    public static GameObject Child(GameObject parent, string path, Vector2 localPosition, params Type[] components)
    {
        GameObject go = Child(parent, path, components);
        go.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    public static BoxCollider2D Box(GameObject go, Vector2 size, Vector2 offset, bool trigger)
    {
        BoxCollider2D box = Add<BoxCollider2D>(go);
        box.size = size;
        box.offset = offset;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A trigger circle at the object's centre.</summary>
    public static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = Add<CircleCollider2D>(go);
        circle.radius = radius;
        circle.offset = Vector2.zero;
        circle.isTrigger = true;
        return circle;
    }

    /// <summary>A body that the scripts move themselves (MovePosition, their own gravity).</summary>
    public static Rigidbody2D Kinematic(GameObject go)
    {
        Rigidbody2D rb = Add<Rigidbody2D>(go);
        rb.isKinematic = true;
        rb.gravityScale = 0f;
        return rb;
    }

    public static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, FieldFlags);
            if (f != null)
            {
                return f;
            }
        }
        return null;
    }

    /// <summary>Sets a field by name, as the inspector would.</summary>
    public static void Set(object target, string name, object value)
    {
        FieldInfo f = Field(target.GetType(), name);
        if (f != null)
        {
            f.SetValue(target, Convert(value, f.FieldType));
            return;
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    public static object Get(object target, string name)
    {
        FieldInfo f = Field(target.GetType(), name);
        if (f != null)
        {
            return f.GetValue(target);
        }
        PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return p != null ? p.GetValue(target) : null;
    }

    static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, (string)value);
        }
        if (type.IsPrimitive)
        {
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        return ((GameObject)value).GetComponent(type);
    }

    /// <summary>The fields the inspector shows (public, or marked SerializeField), from the class down to MonoBehaviour.</summary>
    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(FieldFlags))
            {
                if (f.IsInitOnly || f.IsNotSerialized)
                {
                    continue;
                }
                if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                {
                    yield return f;
                }
            }
        }
    }

    public static bool IsNull(object value)
    {
        return value == null || (value is UnityEngine.Object o && !o);
    }
}
