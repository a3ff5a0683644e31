/*
 * Marks a spawn location. It holds candidate prefabs and picks one at random whenever
 * ObjectToSpawn is read. It also keeps a list of spawned transforms and stores placement settings
 * such as height above ground, random rotation and the names of layers to spawn on. In the editor
 * it can draw a chosen gizmo shape at each spawned object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach it to the holders where spawned objects are instantiated e.g. Locations in the world.
/// </summary>
public class SpawnedObjectsHolder : MonoBehaviour
{
    public enum GizmoShapes { Cube, WiredCube, Sphere, WiredSphere }
    GameObject selectedGameObject;

    /// <summary>
    /// The prefab object that is to be spawned at this location.
    /// </summary>
    [Tooltip("If array length > 1 then random object will be spawned.")]
    public GameObject[] ObjectsToSpawn;
    public bool IsDrawGizmo;
    /// <summary>
    /// Gizmos are drawn at each transform in this list.
    /// </summary>
    public List<Transform> SpawnedObjects = new List<Transform>();
    /// <summary>
    /// The prefab object that is to be spawned at this location.
    /// </summary>
    public GameObject ObjectToSpawn
    {
        // Each read picks again, so two reads may return different prefabs.
        get
        {
            SelectObjectToSpawn();
            return selectedGameObject;
        }
    }
    public string ObjectName = string.Empty;
    public string ObjectPrefabName
    {
        // Reads the last pick without picking again, so ObjectToSpawn must be read first; after a
        // pick from an empty array the selection is null.
        get
        {
            return selectedGameObject.name;
        }
    }

    /// <summary>
    /// Get the height from the object instantiated to the ground.
    /// </summary>
    public float HeightFromGround = 0.1f;

    /// <summary>
    /// Spawn the object with random rotation.
    /// </summary>
    [Tooltip("Spawn the object with random rotation.")]
    public bool RandomRotation = true;

    public string[] LayersToSpawnOn = new string[3] { "Ground", "Environment", "World Collision" };

    public GizmoShapes GizmoShape = GizmoShapes.WiredSphere;
    public Color GizmoColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Used as the cube's edge length and the sphere's radius, in world units.
    /// </summary>
    public int GizmoSize = 1;

    [ContextMenu("Reset Layers To Spawn On")]
    void ResetLayers()
    {
        // Replaces the three-layer default with a new two-entry array, dropping World Collision.
        LayersToSpawnOn = new string[2]; //reduce array length
        LayersToSpawnOn[0] = "Ground";
        LayersToSpawnOn[1] = "Environment";
    }

    private void OnDrawGizmos()
    {
        OnDrawGizmosBody();
    }

    void OnDrawGizmosBody()
    {
        if (IsDrawGizmo)
        {
            // Drawing is gated on the holder having child transforms, but it iterates the
            // SpawnedObjects list, which is kept separately.
            if (this.transform.childCount > 0)
            {
                Gizmos.color = GizmoColor;

                for (int i = 0; i < SpawnedObjects.Count; i++)
                {
                    switch (GizmoShape)
                    {
                        case GizmoShapes.Cube:
                            Gizmos.DrawCube(SpawnedObjects[i].transform.position, new Vector3(GizmoSize, GizmoSize, GizmoSize));
                            break;
                        case GizmoShapes.WiredCube:
                            Gizmos.DrawWireCube(SpawnedObjects[i].transform.position, new Vector3(GizmoSize, GizmoSize, GizmoSize));
                            break;
                        case GizmoShapes.Sphere:
                            Gizmos.DrawSphere(SpawnedObjects[i].transform.position, GizmoSize);
                            break;
                        case GizmoShapes.WiredSphere:
                            Gizmos.DrawWireSphere(SpawnedObjects[i].transform.position, GizmoSize);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    void ZOnDrawGizmos()
    {
        for (int i = 0; i < SpawnedObjects.Count; i++)
        {
            Gizmos.color = new Color(0f, 1f, 1f, 0.3f);
            Gizmos.DrawSphere(SpawnedObjects[i].transform.position, 2f);
            Gizmos.DrawWireSphere(SpawnedObjects[i].transform.position, 20f);
        }
    }

    /// <summary>
    /// Only one of the three branches applies for any length, so their order does not matter.
    /// </summary>
    void SelectObjectToSpawn()
    {
        //Random spawning.
        if (ObjectsToSpawn.Length == 0)
        {
            selectedGameObject = null;
        }
        if (ObjectsToSpawn.Length == 1)
        {
            selectedGameObject = ObjectsToSpawn[0];
        }
        if (ObjectsToSpawn.Length > 1)
        {
            // The integer overload excludes the upper bound, e.g. a length of 3 gives index 0, 1
            // or 2 with equal chance.
            int objectID = Random.Range(0, ObjectsToSpawn.Length);

            selectedGameObject = ObjectsToSpawn[objectID];
        }
    }
}
