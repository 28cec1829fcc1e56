// Stand-in for UnityScript's runtime library (UnityScript.Lang): the dynamic Array and the for-in helpers.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    // A growable list of objects, as UnityScript's `Array`.
    public class Array : CollectionBase
    {
        public Array() { }

        public Array(IEnumerable items)
        {
            foreach (object item in items) InnerList.Add(item);
        }

        // int[], string[]... passed or cast where an Array is expected: a copy of the items.
        public static implicit operator Array(System.Array items)
        {
            return items == null ? null : new Array(items);
        }

        public int length
        {
            get { return InnerList.Count; }
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
            set { InnerList[index] = value; }
        }

        public void Add(object item)
        {
            InnerList.Add(item);
        }

        // Removes and returns the first item; null when the array is empty.
        public object Shift()
        {
            if (InnerList.Count == 0) return null;
            object first = InnerList[0];
            InnerList.RemoveAt(0);
            return first;
        }

        // A new Array: this one's items, then the items of each collection in turn.
        public Array Concat(ICollection items, params object[] more)
        {
            Array result = new Array(InnerList);
            if (items != null) result.InnerList.AddRange(items);
            foreach (object m in more ?? new object[0])
            {
                ICollection c = m as ICollection;
                if (c != null) result.InnerList.AddRange(c);
                else result.InnerList.Add(m);
            }
            return result;
        }

        // A typed .NET array of the items (ToBuiltin(typeof(int)) gives an int[]).
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++)
                result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(InnerList[i], type), i);
            return result;
        }

        // The items joined by commas, as UnityScript's Array prints.
        public override string ToString()
        {
            return string.Join(",", InnerList.ToArray());
        }
    }

    // What compiled UnityScript `for (x in collection)` loops call.
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            IList list = collection as IList;
            if (list != null) return new ListEnumerator(list);
            IEnumerable items = collection as IEnumerable;
            if (items != null) return items.GetEnumerator();
            throw new ArgumentException("not enumerable: " + collection.GetType(), "collection");
        }

        // Writes the loop variable back into the list slot being visited.
        public static void Update(IEnumerator enumerator, object newValue)
        {
            ListEnumerator e = enumerator as ListEnumerator;
            if (e == null || e.index < 0 || e.index >= e.list.Count || e.list.IsReadOnly) return;
            if (!Equals(e.list[e.index], newValue)) e.list[e.index] = newValue;
        }

        // Walks a list by index, so writing into it does not break the loop.
        sealed class ListEnumerator : IEnumerator
        {
            internal readonly IList list;
            internal int index = -1;

            internal ListEnumerator(IList list) { this.list = list; }

            public object Current { get { return list[index]; } }

            public bool MoveNext() { return ++index < list.Count; }

            public void Reset() { index = -1; }
        }
    }
}
