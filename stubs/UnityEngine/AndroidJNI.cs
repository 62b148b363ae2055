// Stand-in for the Android Java side reached through Unity's AndroidJNI. The Java activity is not on these
// machines and is not rebuilt: attaching succeeds, classes and static methods get ids, and a call prints the
// Java method and its string arguments (for example "java: showExitQuery(English)"). The replies come from
// the user through the host's "java MESSAGE" command.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		static readonly List<string> names = new List<string> { "" };

		static IntPtr Id(string name) { names.Add(name); return new IntPtr(names.Count - 1); }
		static string Name(IntPtr id) { int i = id.ToInt32(); return i > 0 && i < names.Count ? names[i] : ""; }

		public static int AttachCurrentThread() { return 0; }
		public static IntPtr FindClass(string name) { return Id(name); }
		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return Id(name); }
		public static IntPtr NewStringUTF(string text) { return Id(text); }
		// The reference is freed: its string is no longer held.
		public static void DeleteLocalRef(IntPtr obj) { int i = obj.ToInt32(); if (i > 0 && i < names.Count) names[i] = null; }

		public static void CallStaticVoidMethod(IntPtr clazz, IntPtr method, jvalue[] args)
		{
			List<string> values = new List<string>();
			foreach (jvalue v in args) values.Add(Name(v.l));
			Engine.Print("java: " + Name(method) + "(" + string.Join(", ", values) + ")");
		}
	}
}
