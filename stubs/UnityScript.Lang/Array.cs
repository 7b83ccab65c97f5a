// Stand-in for UnityScript.Lang.Array, the script language's growable list of objects; XmlSerializer
// can write and read it (each item as an anyType element).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ICollection
	{
		readonly ArrayList items = new ArrayList();

		public Array() { }
		public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }
		public Array(params object[] values) { items.AddRange(values); }

		public int length { get { return items.Count; } set { while (items.Count > value) items.RemoveAt(items.Count - 1); while (items.Count < value) items.Add(null); } }
		public int Count { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public int Push(object value) { items.Add(value); return items.Count; }
		public object Pop() { object v = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return v; }
		public object Shift() { object v = items[0]; items.RemoveAt(0); return v; }
		public void Unshift(object value) { items.Insert(0, value); }
		public void Remove(object value) { items.Remove(value); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
		public object[] ToBuiltin(Type type) { return (object[])items.ToArray(type); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public void CopyTo(System.Array array, int index) { items.CopyTo(array, index); }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return items; } }
	}
}
