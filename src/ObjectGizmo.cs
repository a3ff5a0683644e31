/*
 * Draws an editor gizmo of a chosen shape and colour at the object's position plus CenterOffset,
 * to mark points in the Scene view. Cube shapes use CubeGizmoSize and sphere shapes use
 * SphereGizmoRadius.
 */
using UnityEngine;

public class ObjectGizmo : MonoBehaviour 
{
	public enum GizmoShapes {Cube, WiredCube, Sphere, WiredSphere};

	public bool			IsDrawGizmo;
	public GizmoShapes	GizmoShape     = GizmoShapes.WiredSphere;
	public Color 		GizmoColor = Color.white;
	public Vector3		CenterOffset;
	public Vector3 		CubeGizmoSize  = new Vector3 (1, 1, 1);
	public float 		SphereGizmoRadius = 1;

	/// <summary>
	/// Unity calls this in the editor without the object needing to be selected, so the gizmo shows
	/// whenever IsDrawGizmo is set.
	/// </summary>
	void OnDrawGizmos () {
		OnDrawGizmosBody ();
	}

	void OnDrawGizmosBody () {
		if (IsDrawGizmo) {
			Gizmos.color = GizmoColor;
			switch (GizmoShape) {
			case GizmoShapes.Cube:
				// CenterOffset is added in world space, so it does not rotate with the object.
				Gizmos.DrawCube (transform.position + CenterOffset, CubeGizmoSize);
				break; 
			case GizmoShapes.WiredCube:
				Gizmos.DrawWireCube (transform.position + CenterOffset, CubeGizmoSize);
				break; 
			case GizmoShapes.Sphere:
				Gizmos.DrawSphere (transform.position + CenterOffset, SphereGizmoRadius);
				break; 
			case GizmoShapes.WiredSphere:
				Gizmos.DrawWireSphere (transform.position + CenterOffset, SphereGizmoRadius);
				break; 
			default:
				break;
			}
		}
	}
}
