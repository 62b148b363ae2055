/*
 * Keeps a child named Shadow at height 0.01 at the object's x and z, with a fixed rotation, so it
 * neither turns nor rises with the object.
 */
using UnityEngine;

using System;

[Serializable]
public class ShadowObject : MonoBehaviour
{

    public Transform shadowTransform;
    private Transform thisTransform;

	public virtual void Start () {
		thisTransform = gameObject.transform;
		Component[] objs = gameObject.GetComponentsInChildren(typeof(Transform));		
		foreach (Transform tran in objs)
			if (tran.name == "Shadow")
			{
				shadowTransform = tran;
				break;
			}
	}

	public virtual void Update () {
		
		shadowTransform.position = new Vector3(thisTransform.position.x, 0.01f, thisTransform.position.z);
		shadowTransform.rotation = new Quaternion(-0.7f, 0, 0, 0.7f);
	}
}
