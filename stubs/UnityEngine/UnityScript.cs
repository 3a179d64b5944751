// Stand-in for the UnityScript and Boo run-time pieces that the scripts ported from UnityScript
// call: UnityScript.Lang.Array, and Boo's RuntimeServices with its equality as the languages
// define it.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable array of objects.</summary>
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();

        public Array() { }
        public Array(params object[] values) { items.AddRange(values); }

        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public void Add(object value) { items.Add(value); }
        public int Push(object value) { items.Add(value); return items.Count; }
        public int push(object value) { return Push(value); }
        public void Sort() { items.Sort(); }
        public object Shift()
        {
            if (items.Count == 0) return null;
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }
        /// <summary>A typed .NET array of the items.</summary>
        public System.Array ToBuiltin(Type type)
        {
            System.Array built = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) built.SetValue(items[i], i);
            return built;
        }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o) { return o is int || o is long || o is float || o is double || o is short || o is byte || o is decimal || o is uint; }

        /// <summary>Boo's "==": numbers compare by value whatever their type; a destroyed engine
        /// object equals null.</summary>
        public static bool EqualityOperator(object a, object b)
        {
            if (a == null || b == null)
            {
                object other = a ?? b;
                return other == null || (other is UnityEngine.Object && (UnityEngine.Object)other == null);
            }
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
            return a.Equals(b);
        }
    }
}

namespace Boo.Lang
{
    /// <summary>Marks the namespace that the ported scripts import.</summary>
    public static class Builtins { }
}

namespace Boo.Lang.Runtime.DynamicDispatching
{
    /// <summary>Marks the namespace that the ported scripts import.</summary>
    public delegate object Dispatcher(object target, object[] args);
}
