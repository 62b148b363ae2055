/*
 * Holds static helpers shared by other scripts. One group shows, hides, re-layers or searches a
 * GameObject and all its children. Another wraps text to a pixel width using FontManager
 * measurements and records the row count in a static field. The rest are numeric helpers and
 * binary read and write routines for vectors and quaternions.
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GFunc : MonoBehaviour {
	/// <summary>
	/// Set by each WrapWord call and overwritten by the next one, so read it straight after the
	/// call whose count you want.
	/// </summary>
	[NonSerialized]
	public static float rowCountInLastUseWrapWord;
	
	public GFunc () {
	}
	
	// Utils
	public static void SetObjectVisible (GameObject obj, bool visible) {
		// The search reaches the object itself and all its descendants.
		Component[] sketches = obj.GetComponentsInChildren(typeof(Renderer));
		foreach (Component sketch in sketches) {
			(sketch as Renderer).enabled = visible;
		}
	}
	
	/// <summary>
	/// Breaks the text into lines no wider than width, as FontManager measures them in this font, and
	/// keeps the number of lines in rowCountInLastUseWrapWord. Words go whole onto a line; a word wider
	/// than a line is broken between its characters.
	/// </summary>
	public static string WrapWord (string text, Font font, float width) {
		FontManager fm = FontManager.GetInstance();
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		int rows = 0;
		foreach (string paragraph in text.Split('\n')) {
			string line = string.Empty;
			foreach (string word in paragraph.Split(' ')) {
				// The first word of a line is always accepted, however wide, and any overflow is
				// then split by the loop below. Consecutive spaces yield empty words, which add
				// extra spaces to the line.
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length == 0 || fm.CalcTextSize(font, candidate).x <= width) {
					line = candidate;
				}else{
					result.Append(line).Append('\n');
					rows++;
					line = word;
				}
				// Splits the line by finding its longest prefix that fits, keeping at least one
				// character on each side. A single character wider than the width is left as it
				// is.
				while (line.Length > 1 && fm.CalcTextSize(font, line).x > width) {
					int fit = 1;
					while (fit < line.Length - 1 && fm.CalcTextSize(font, line.Substring(0, fit + 1)).x <= width) fit++;
					result.Append(line.Substring(0, fit)).Append('\n');
					rows++;
					line = line.Substring(fit);
				}
			}
			// Every paragraph ends its last line here, so text that is empty or ends in a newline
			// still counts one row for it.
			result.Append(line).Append('\n');
			rows++;
		}
		rowCountInLastUseWrapWord = rows;
		// Drops the final newline. The builder always holds at least one line, so the length here
		// is never zero, and empty text returns an empty string with a count of 1.
		return result.ToString(0, result.Length - 1);
	}
	
	public static float LerpFloat (float valueA, float valueB, float alpha) {
		// Alpha is not clamped: a value of 2 extrapolates past valueB, and 0.25 between 0 and 4
		// gives 1.
		return (((valueA * (1.0f-alpha) + valueB*alpha)));
	}
	
	public static GameObject GetChildByName (GameObject parentObject, string childName) {
		Component[] sketches = parentObject.GetComponentsInChildren(typeof(Transform));
		foreach (Component sketch in sketches) {
			// Returns the first match found in the object or its children, including the parent
			// itself if its name matches, and returns null when nothing matches.
			if ((sketch as Transform).name == childName) return sketch.gameObject;
		}
		return null;
	}
	
	public static void SetLayerForGameObject (GameObject obj, int layerId) {
		// Unity's bool conversion makes this false for a null object and for a destroyed one.
		if (obj) // if game object exist
		{
			Component[] sketches = obj.GetComponentsInChildren(typeof(Transform));
			foreach (Component sketch in sketches) {
				sketch.gameObject.layer = layerId;
			}
		}
	}
	
	public static void SetUpdateForSkinnedMeshRenderer (GameObject obj, bool isTrue) {
		if (obj) // if game object exist
		{
			Component[] sketches = obj.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
			foreach (Component sketch in sketches) {
				(sketch as SkinnedMeshRenderer).updateWhenOffscreen = isTrue;
			}
		}
	}
	
	public static float GetValueF1 (float currentV, float maxP, float smooth) {
		float _value = 0;
		// A peak curve that rises from 0 at currentV 0 to 1 at maxP, then falls back to 0 at 1.
		// With maxP 0.5 and smooth 2, both 0.25 and 0.75 give 0.25. Inputs outside 0..1 return 0.
		if (currentV >= 0 && currentV <= 1.0f && maxP >= 0 && maxP <= 1.0f) {	
			if (currentV <= maxP) {
				_value = Mathf.Pow(currentV / maxP, smooth);
			}else{
				_value = Mathf.Pow((1.0f - (currentV - maxP) / (1.0f - maxP)), smooth);
			}
		}
		return _value;
	}
	
	// Serialize / DeSerialize
	public static void WriteVector2 (BinaryWriter writer, Vector2 vector) {
		writer.Write(UnityBuiltins.parseFloat(vector.x));
		writer.Write(UnityBuiltins.parseFloat(vector.y));
	}
	
	public static Vector2 ReadVector2 (BinaryReader reader) {
		Vector2 _vector = new Vector2();
		_vector.x = reader.ReadSingle();
		_vector.y = reader.ReadSingle();
		return _vector;
	}
	
	public static void WriteVector3 (BinaryWriter writer, Vector3 vector) {
		writer.Write(UnityBuiltins.parseFloat(vector.x));
		writer.Write(UnityBuiltins.parseFloat(vector.y));
		writer.Write(UnityBuiltins.parseFloat(vector.z));
	}
	
	public static Vector3 ReadVector3 (BinaryReader reader) {
		Vector3 _vector = new Vector3();
		_vector.x = reader.ReadSingle();
		_vector.y = reader.ReadSingle();
		_vector.z = reader.ReadSingle();
		return _vector;
	}
	
	public static void WriteQuaternion (BinaryWriter writer, Quaternion quaternion) {
		writer.Write(UnityBuiltins.parseFloat(quaternion.x));
		writer.Write(UnityBuiltins.parseFloat(quaternion.y));
		writer.Write(UnityBuiltins.parseFloat(quaternion.z));
		writer.Write(UnityBuiltins.parseFloat(quaternion.w));
	}
	
	public static Quaternion ReadQuaternion (BinaryReader reader) {
		Quaternion _quaternion = new Quaternion();
		_quaternion.x = reader.ReadSingle();
		_quaternion.y = reader.ReadSingle();
		_quaternion.z = reader.ReadSingle();
		// The four components are read back as stored, without normalising the quaternion.
		_quaternion.w = reader.ReadSingle();
		return _quaternion;
	}

	public virtual void Main () {
	}
}
