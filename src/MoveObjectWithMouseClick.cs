/*
 * Holds spawn placement settings: random rotation, height above ground and which named layers may
 * be spawned on. ResetLayers, run from the component's context menu, cuts the list down to Ground
 * and Environment.
 */
using UnityEngine;

public class MoveObjectWithMouseClick : MonoBehaviour {

	[Tooltip("Spawn the object with random rotation.")]
	public bool		RandomRotation;
	public float	HeightFromGround	= 0.1f;

	[Tooltip("Spawn the object on selected layers only.")]
	public bool		UseLayerMasking = true;
	public string[]	LayersToSpawnOn = new string[] {"Ground", "Environment", "World Collision"};

	[ContextMenu("Reset Layers To Spawn On")]
	void ResetLayers() 
	{
		LayersToSpawnOn = new string [2];
		LayersToSpawnOn [0] = "Ground";
		LayersToSpawnOn [1] = "Environment";
	}
}
