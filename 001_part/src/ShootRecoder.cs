/*
 * Holds the GameManagerScript passed to its constructor, next to private angularForce,
 * shootDirection and shootForce fields.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ShootRecoder {
	
	private GameManagerScript gameManager;
	private float angularForce;
	private Vector3 shootDirection;
	private float shootForce;
	
    public ShootRecoder(GameManagerScript gManager){ gameManager = gManager; }
	
}
