/*
 * Marks a spawn area around its transform, either a box with half-extents SpawnAreaSize or a
 * circle of SpawnRadius. It draws the area as an editor gizmo when IsDrawGizmos is on and returns
 * random points inside it at the transform's own height.
 */
using UnityEngine;

public class AnimalSpawnPoint : MonoBehaviour {

	private Transform _myTransform;
	public bool IsDrawGizmos = false;
	public enum EnumGizmoShapes {WireSphere, WireCube};
	public EnumGizmoShapes GizmoShapes = EnumGizmoShapes.WireSphere;
	public Vector3 SpawnAreaSize = new Vector3(1, 1, 1);
	public float SpawnRadius = 0;
	public Color GizmoColor = Color.white;
	private Vector3 wireCubeScale;

	Transform myTransform {
		get {
			if (!_myTransform) {
				_myTransform = base.transform;
			}
			return _myTransform;
		}
	}

	void OnDrawGizmos () {
		if (IsDrawGizmos) {
			Gizmos.color = GizmoColor;
			if (GizmoShapes == EnumGizmoShapes.WireCube) {
				// The size is doubled because SpawnAreaSize is a half-extent: with (1,1,1) the
				// sampled x and z span -1..1, which is a 2-unit wide cube.
				wireCubeScale = SpawnAreaSize * 2;
				Gizmos.DrawWireCube (transform.position, wireCubeScale);
			} else if (GizmoShapes == EnumGizmoShapes.WireSphere) {
				Gizmos.DrawWireSphere (transform.position, SpawnRadius);
			}
		}
	}

	public Vector3 FncGetRandomPoint () {
		Vector3 randPos = myTransform.position;

		if (GizmoShapes == EnumGizmoShapes.WireCube) {
			float randX = UnityEngine.Random.Range (-SpawnAreaSize.x, SpawnAreaSize.x);
			float randZ = UnityEngine.Random.Range (-SpawnAreaSize.z, SpawnAreaSize.z);
			randPos = myTransform.position + new Vector3 (randX, 0, randZ);
		} else if (GizmoShapes == EnumGizmoShapes.WireSphere) {
			// The unit-circle sample maps onto x and z. With SpawnRadius 0, every point is the
			// center.
			Vector2 rand = UnityEngine.Random.insideUnitCircle * SpawnRadius;
			Vector3 circleFormedPos = myTransform.position + new Vector3 (rand.x, 0, rand.y);
			randPos = circleFormedPos;
		}

		return randPos;
	}
}
