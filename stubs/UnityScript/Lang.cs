// Stand-in for the UnityScript runtime library (UnityScript.Lang): the JavaScript-style Array and the
// parseFloat builtin that the game's scripts were converted with. That library is not on these machines.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly ArrayList items = new ArrayList();

		public Array() { }

		public int length
		{
			get { return items.Count; }
			set { while (items.Count > value) items.RemoveAt(items.Count - 1); while (items.Count < value) items.Add(null); }
		}

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public static explicit operator Array(System.Array source)
		{
			Array result = new Array();
			foreach (object o in source) result.Add(o);
			return result;
		}
	}

	public static class UnityBuiltins
	{
		// A 4-byte float: BinaryWriter then writes the 4 bytes that ReadSingle reads back.
		public static float parseFloat(float value) { return value; }
		public static float parseFloat(int value) { return value; }
	}
}
