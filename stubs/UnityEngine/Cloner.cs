// Stand-in for the Unity engine: Instantiate (deep copy of a hierarchy, references into it remapped to the copies).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || !original.IsAlive) throw new ArgumentException("The Object you want to instantiate is null.");
            // The callers instantiate GameObjects and Components only.
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;

            Dictionary<object, object> map = new Dictionary<object, object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Host.deferAwake++;
            GameObject rootCopy;
            try
            {
                rootCopy = CopyTree(srcGo, map, pairs);
                rootCopy.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                Transform rt = rootCopy.transform;
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
            }
            finally { Host.deferAwake--; }
            Host.Wake();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            RectTransform srt = st as RectTransform;
            // Of a RectTransform only sizeDelta is carried over besides position, rotation and
            // scale, whereas Unity's copy also keeps the anchors and pivot.
            if ((object)srt != null) ((RectTransform)t).sizeDelta = srt.sizeDelta;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component sc = src.components[i];
                if (sc.destroyed) continue;
                Component c;
                if (sc.GetType().Assembly == typeof(Cloner).Assembly)
                    c = (Component)typeof(object).GetMethod("MemberwiseClone", Flags).Invoke(sc, null);
                else
                    c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.go = go;
                c.destroyed = false;
                go.components.Add(c);
                Host.RegisterComponent(c);
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (Transform ch in st.children)
            {
                if (ch.go.destroyed) continue;
                GameObject cc = CopyTree(ch.go, map, pairs);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        static bool IsEngine(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

        // Engine components: every field (already copied) is remapped. Scripts: the fields Unity serializes are copied.
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool engine = IsEngine(src.GetType());
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!engine)
                    {
                        if (IsEngine(t)) continue;
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                        if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
                        // Fields whose type is a [Serializable] class or struct declared by the
                        // scripts keep their constructor values in the copy, whereas Unity copies
                        // them.
                        if (!Serializable(f.FieldType)) continue;
                    }
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
            dst.OnCloned();
        }

        // The scripts declare no [Serializable] classes or structs of their own, nor UnityEvent fields.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return IsEngine(t) && t.IsValueType;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            UnityEventBase ev = v as UnityEventBase;
            if (ev != null) return ev.CloneRemapped(map);
            Array arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return v;
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object e = copy.GetValue(i);
                    if (e is Object && map.TryGetValue(e, out m)) copy.SetValue(m, i);
                }
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in src) copy.Add(e is Object && map.TryGetValue(e, out m) ? m : e);
                return copy;
            }
            return v;
        }
    }
}
