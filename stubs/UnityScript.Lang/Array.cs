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

		public int length { get { return items.Count; } }
		public int Count { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public object Shift() { object v = items[0]; items.RemoveAt(0); return v; }
		public void Remove(object value) { items.Remove(value); }
		public void Clear() { items.Clear(); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public void CopyTo(System.Array array, int index) { items.CopyTo(array, index); }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return items; } }
	}
}
