/*
 * Draws editor gizmos for a list of path points. Each existing entry gets a shape in the chosen
 * style, size and colour, and consecutive existing entries are joined by green lines. With three
 * or more entries, a green line also closes the loop from the last point back to the first.
 * Nothing is drawn unless IsDrawGizmo is set and this object has at least one child. A
 * context-menu entry restores the two default layer names.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiPath : MonoBehaviour
{
    public bool IsDrawGizmo;
    public string PointName = "Point";
    public float HeightFromGround = 0.1f;
    public List<Transform> PathPoints = new List<Transform>();

    public string[] LayersToSpawnOn = new string[2] { "Ground", "Environment" };

    /// <summary>
    /// The shape choice uses SpawnedObjectsHolder's GizmoShapes, not the GizmoShapes enum declared
    /// at the bottom of this class.
    /// </summary>
    public SpawnedObjectsHolder.GizmoShapes GizmoShape = SpawnedObjectsHolder.GizmoShapes.WiredSphere;
    public Color GizmoColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// Used as the cube edge length and as the sphere radius: 1 gives a 1x1x1 cube or a sphere of
    /// radius 1.
    /// </summary>
    public int GizmoSize = 1;

    /// <summary>
    /// Shown in the component's inspector menu. Assigning a new two-element array drops any extra
    /// entries added in the inspector.
    /// </summary>
    [ContextMenu("Reset Layers To Spawn On")]
    void ResetLayers()
    {
        LayersToSpawnOn = new string[2];
        LayersToSpawnOn[0] = "Ground";
        LayersToSpawnOn[1] = "Environment";
    }

    void OnDrawGizmos()
    {
        OnDrawGizmosBody();
    }
    void OnDrawGizmosBody()
    {
        if (IsDrawGizmo)
        {
            // The check is on the child count, but the points drawn come from PathPoints, which
            // may list transforms anywhere.
            if (transform.childCount > 0)
            {
                for (int i = 0; i < PathPoints.Count; i++)
                {
                    // An unassigned or destroyed entry is skipped.
                    if (!PathPoints[i]) continue;
                    Gizmos.color = GizmoColor;
                    switch (GizmoShape)
                    {
                        case SpawnedObjectsHolder.GizmoShapes.Cube:
                            Gizmos.DrawCube(PathPoints[i].transform.position, new Vector3(GizmoSize, GizmoSize, GizmoSize));
                            break;
                        case SpawnedObjectsHolder.GizmoShapes.WiredCube:
                            Gizmos.DrawWireCube(PathPoints[i].transform.position, new Vector3(GizmoSize, GizmoSize, GizmoSize));
                            break;
                        case SpawnedObjectsHolder.GizmoShapes.Sphere:
                            Gizmos.DrawSphere(PathPoints[i].transform.position, GizmoSize);
                            break;
                        case SpawnedObjectsHolder.GizmoShapes.WiredSphere:
                            Gizmos.DrawWireSphere(PathPoints[i].transform.position, GizmoSize);
                            break;
                    }

                    // Only pairs where both points exist get a line; shapes above are drawn for
                    // every entry that exists.
                    if (i < PathPoints.Count - 1 && PathPoints[i] && PathPoints[i + 1] && PathPoints.Count > 0)
                    {
                        Gizmos.color = Color.green;
                        if (i < PathPoints.Count - 1)
                        {
                            Gizmos.DrawLine(PathPoints[i].position, PathPoints[i + 1].position);
                        }
                        // The closing line needs i < Count - 2, so it appears only with three or
                        // more entries. With four points, the segments are 0-1, 1-2 and 2-3, plus
                        // the closing segment 3-0.
                        if (i < PathPoints.Count - 2 && PathPoints[PathPoints.Count - 1] && PathPoints[0])
                        {
                            Gizmos.DrawLine(PathPoints[PathPoints.Count - 1].position, PathPoints[0].position);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws a translucent cyan sphere of radius 2 and a wire sphere of radius 20 at every entry.
    /// </summary>
    void ZOnDrawGizmos()
    {
        for (int i = 0; i < PathPoints.Count; i++)
        {
            Gizmos.color = new Color(0, 1, 1, 0.3f);
            Gizmos.DrawSphere(PathPoints[i].transform.position, 2);
            Gizmos.DrawWireSphere(PathPoints[i].transform.position, 20);
        }
    }

    public enum GizmoShapes
    {
        Cube,
        WiredCube,
        Sphere,
        WiredSphere,
    }
}
