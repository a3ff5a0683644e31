/*
 * Fills the scene at Start with pooled animals. For each ClassObjectPooling entry it instantiates
 * PoolAmount copies and picks a random child of UniversalSpawnPointsHolder as each copy's
 * AnimalSpawnPoint. It then raycasts down from a random point in that area to find ground, and a
 * hit places, registers and activates the copy through PlaceSpawnedObject. ListAnimalAi collects
 * each placed animal, so FncPlayerChanged can hand a new target to all of them, and
 * FncSelectRandomPoint later moves an existing animal to a fresh spawn point.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimalPooler : MonoBehaviour {

	public Transform UniversalSpawnPointsHolder;
	public LayerMask UniversalSpawnLayer = 0;
	/// <summary>
	/// When an entry has its own SpawnLayer, it replaces UniversalSpawnLayer for that entry's
	/// ground raycasts.
	/// </summary>
	public ClassObjectPooling[] PoolObjects;

	/// <summary>
	/// Only PlaceSpawnedObject adds to this list, so animals whose raycasts never hit ground are
	/// not in it.
	/// </summary>
	public List<AnimalAi> ListAnimalAi = new List<AnimalAi> ();

	void OnEnable () {
	}

	void Start () {
		SpawnPoolObjects ();
	}

	void SpawnPoolObjects () {
		for (int i = 0; i < PoolObjects.Length; i++) {
			for (int j = 0; j < PoolObjects [i].PoolAmount; j++) {
				GameObject obj = Instantiate (PoolObjects [i].ReferenceObject);

				// The spawn area is chosen once per object, and every retry below reuses it with a
				// new random position inside it.
				Transform spawnPoint = SelectRandomPoint ();
				AnimalSpawnPoint asp = spawnPoint.GetComponent<AnimalSpawnPoint> ();
				float spawnRadius = asp.SpawnRadius;

				// Runs until one successful ground hit: a missed raycast decrements k so the same
				// object retries with a new random point, up to 100 tries; after that it stays
				// inactive and unregistered.
				for (int k = 0, tries = 0; k < 1 && tries < 100; k++, tries++) {
					Vector3 randPos = asp.FncGetRandomPoint ();
					Vector3 raycastSpawnPointOnGround = randPos;
					// The universal mask is used only when the entry has no mask of its own. When
					// neither mask is set, no branch runs and the loop ends after one pass without
					// placing the object.
					if (UniversalSpawnLayer > 0 && PoolObjects [i].SpawnLayer == 0) {
						Ray ray = new Ray (randPos, Vector3.down);
						RaycastHit hit;

						if (Physics.Raycast (ray, out hit, 1000f, UniversalSpawnLayer)) {
							raycastSpawnPointOnGround = hit.point;

							PlaceSpawnedObject (obj, raycastSpawnPointOnGround, asp, spawnPoint, PoolObjects [i].HolderParent);
						} else {
							k--;
						}
					} else if (PoolObjects [i].SpawnLayer > 0) {
						Ray ray = new Ray (randPos, Vector3.down);
						RaycastHit hit;

						if (Physics.Raycast (ray, out hit, 1000f, PoolObjects [i].SpawnLayer)) {
							raycastSpawnPointOnGround = hit.point;
							PlaceSpawnedObject (obj, raycastSpawnPointOnGround, asp, spawnPoint, PoolObjects [i].HolderParent);
						} else {
							k--;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Position is set before AnimalAi.FncSpawned receives the spawn point, and SetActive comes
	/// last, after registration and reparenting.
	/// </summary>
	void PlaceSpawnedObject (GameObject obj, Vector3 groundPos, AnimalSpawnPoint asp, Transform spawnPoint, Transform holderParent) {
		obj.transform.position = groundPos;
		obj.GetComponent<AnimalAi> ().FncSpawned (asp, spawnPoint);
		ListAnimalAi.Add (obj.GetComponent<AnimalAi> ());

		if (holderParent) {
			obj.transform.parent = holderParent;
		}
		obj.SetActive (true);
	}

	Transform SelectRandomPoint () {
		// The integer Random.Range excludes its maximum, so with 5 children the index is 0 to 4.
		// Each child needs an AnimalSpawnPoint component.
		int rand = UnityEngine.Random.Range (0, UniversalSpawnPointsHolder.childCount);
		Transform t = UniversalSpawnPointsHolder.GetChild (rand);
		return t;
	}

	/// <summary>
	/// Uses the same sampling as AnimalSpawnPoint.FncGetRandomPoint but around a given center. For
	/// example, a WireCube with SpawnAreaSize (3,1,2) gives x offsets in -3..3 and z offsets in
	/// -2..2, while y stays at the center's height.
	/// </summary>
	Vector3 SelectRandomPos (AnimalSpawnPoint asp, Vector3 centerPos) {
		Vector3 randPos = centerPos;

		if (asp.GizmoShapes == AnimalSpawnPoint.EnumGizmoShapes.WireCube) {
			float randX = UnityEngine.Random.Range (-asp.SpawnAreaSize.x, asp.SpawnAreaSize.x);
			float randZ = UnityEngine.Random.Range (-asp.SpawnAreaSize.z, asp.SpawnAreaSize.z);
			randPos = centerPos + new Vector3 (randX, 0, randZ);
		} else if (asp.GizmoShapes == AnimalSpawnPoint.EnumGizmoShapes.WireSphere) {
			Vector2 rand = UnityEngine.Random.insideUnitCircle * asp.SpawnRadius;
			Vector3 circleFormedPos = centerPos + new Vector3 (rand.x, 0, rand.y);
			randPos = circleFormedPos;
		}

		return randPos;
	}

	Vector3 GetSpawnPointOnGround () {

		return Vector3.zero;
	}

	/// <summary>
	/// Moves an existing animal to the ground below a random point of a new random spawn point.
	/// </summary>
	public void FncSelectRandomPoint (GameObject obj) {
		Transform t = SelectRandomPoint ();
		AnimalSpawnPoint asp = t.GetComponent<AnimalSpawnPoint> ();
		Vector3 randPos = asp.FncGetRandomPoint ();
		Vector3 raycastSpawnPointOnGround = randPos;

		Ray ray = new Ray (randPos, Vector3.down);
		RaycastHit hit;

		// Only UniversalSpawnLayer is tested here. On a miss the animal stays at the raw random
		// point, and it is not added to ListAnimalAi.
		if (Physics.Raycast (ray, out hit, 1000f, UniversalSpawnLayer)) {
			raycastSpawnPointOnGround = hit.point;
		}
		obj.transform.position = raycastSpawnPointOnGround;
		obj.GetComponent<AnimalAi> ().FncSpawned (asp, t);
	}

	public void FncPlayerChanged (Transform t) {
		for (int i = 0; i < ListAnimalAi.Count; i++) {
			ListAnimalAi [i].FncTargetChanged (t);
		}
	}

	[Serializable]
	public class ClassObjectPooling
	{
		public string ObjectName;
		public GameObject ReferenceObject;
		public Transform HolderParent;
		public int PoolAmount;
		public Transform[] SpawnPoints;
		public LayerMask SpawnLayer;
	}
}
