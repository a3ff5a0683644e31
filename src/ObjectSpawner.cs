/*
 * When the component is enabled, it instantiates one prefab from ObjectsToSpawn as a child at its
 * own position, keeping the prefab's own rotation. If the array holds more than one prefab, the
 * one used is picked at random. Spawning is skipped while the transform already has any child, so
 * enabling it again does not add a second copy. In the scene view it can also draw a gizmo at its
 * position, with the chosen shape, color and size.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    private Transform myTransform;

    [Tooltip ("If array length > 1 then random object will be spawned.")]
    public GameObject [] ObjectsToSpawn;
    private GameObject objectToSpawn;
    private GameObject spawnedObject;

    public bool IsDrawGizmo;
    public GizmoShapes GizmoShape = GizmoShapes.WiredSphere;
    public Color GizmoColor = new Color (1f, 1f, 1f, 1f);
    public int GizmoSize = 1;

    public enum GizmoShapes
    {
        Cube = 0,
        WiredCube,
        Sphere,
        WiredSphere
    }

    private void Awake ()
    {
        // Unity runs Awake before OnEnable, so the cached transform is ready when SpawnObject
        // first reads it.
        myTransform = transform;
    }

    private void OnEnable ()
    {
        SpawnObject();
    }

    private void SpawnObject ()
    {
        if (myTransform.childCount > 0) // make sure objects don't spawn more than once for editor purposes
            return;

        if (ObjectsToSpawn.Length == 0)
            return;

        if (ObjectsToSpawn.Length == 1)
        {
            objectToSpawn = ObjectsToSpawn [0];
        }
        else
        {
            // The integer overload excludes its upper bound, so a length of 3 yields index 0, 1 or
            // 2.
            int index = UnityEngine.Random.Range (0, ObjectsToSpawn.Length);
            objectToSpawn = ObjectsToSpawn [index];
        }

        spawnedObject = Instantiate (objectToSpawn, myTransform.position, 
            objectToSpawn.transform.rotation, myTransform);
    }

    private void OnDrawGizmos ()
    {
        OnDrawGizmosBody();
    }

    private void OnDrawGizmosBody ()
    {
        if (IsDrawGizmo == true)
        {
            Gizmos.color = GizmoColor;

            switch (GizmoShape)
            {               
                case GizmoShapes.Cube:
                // GizmoSize is the cube's edge length here but the sphere's radius below, so a
                // size of 1 draws a 1-unit cube but a 2-unit-wide sphere.
                Gizmos.DrawCube (transform.position, new Vector3 (GizmoSize, GizmoSize, GizmoSize));
                break; 

                case GizmoShapes.WiredCube:
                Gizmos.DrawWireCube (transform.position, new Vector3 (GizmoSize, GizmoSize, GizmoSize));
                break;

                case GizmoShapes.Sphere:
                Gizmos.DrawSphere (transform.position, GizmoSize);
                break;

                case GizmoShapes.WiredSphere:
                Gizmos.DrawWireSphere (transform.position, GizmoSize);
                break;
            }
        }
    }
}
