/*
 * Fills an area with pooled animal instances at Start. Each PoolObjects entry is instantiated
 * PoolAmount times, parented, and placed at a random point from the shape chosen by GizmoShapes.
 * With IsLayerMaskOn, points are dropped straight down onto colliders whose layer is in
 * SpawnLayerMask. Each instance's AnimalAi learns its spawner, spot and radius, and
 * FncPlayerChanged later forwards a new target to the listed ones. The shape helpers share their
 * result through selectRandomSpawnPos, which FncSelectRandomPos returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcSpawner : MonoBehaviour
{
    /// <summary>
    /// Serializable so each pool entry can be set up in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ClassObjectPooling {
        public string ObjectName;
        public GameObject ReferenceObject;
        public Transform HolderParent;
        public int PoolAmount;
        public bool IsLayerMaskOn = true;
    }

    /// <summary>
    /// The shape drives both the editor gizmo and where FncSelectRandomPos samples.
    /// </summary>
    public enum EnumGizmoShapes { WireCircle, WireSphere, WireSquare, WireCube }

    public bool IsDrawGizmos;
    public EnumGizmoShapes GizmoShapes;
    public Color GizmoColor = Color.white;
    [Header("-----Area-----")]
    public Vector3 SpawnAreaSize = new Vector3(1, 1, 1);
    private Vector3 wireSquareScale;
    private Vector3 wireCubeScale;

    public float SpawnRadius;

    public ClassObjectPooling[] PoolObjects;
    public float MaxRayDist = 500f;
    public LayerMask SpawnLayerMask;

    public List<AnimalAi> ListAnimalAi = new List<AnimalAi>();

    private Vector3 selectRandomSpawnPos;
    private Vector3 selectedRandomPos;
    private Vector3 finalSelectedPosition;

    private float timerSpawnDelay;

    Transform _myTransform;
    Transform myTransform {
        get {
            // Caches the transform on first read.
            if (_myTransform == null) {
                _myTransform = transform;
            }
            return _myTransform;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SpawnPoolObjects();
    }

    private void OnDrawGizmos()
    {
        if (IsDrawGizmos)
        {
            //Draw range sphere
            Gizmos.color = GizmoColor;
            if (GizmoShapes == EnumGizmoShapes.WireCircle)
            {

            }
            else if (GizmoShapes == EnumGizmoShapes.WireSphere)
            {
                Gizmos.DrawWireSphere(transform.position, SpawnRadius);
            }
            else if (GizmoShapes == EnumGizmoShapes.WireSquare)
            {
                // DrawWireCube takes a full size while spawning uses plus or minus SpawnAreaSize,
                // hence the doubling: (5, 3, 5) draws a 10 x 1 x 10 square.
                wireSquareScale = SpawnAreaSize * 2;
                wireSquareScale = new Vector3(wireSquareScale.x, 1, wireSquareScale.z);
                Gizmos.DrawWireCube(transform.position, wireSquareScale);
            }
            else if (GizmoShapes == EnumGizmoShapes.WireCube)
            {
                wireCubeScale = SpawnAreaSize * 2;
                Gizmos.DrawWireCube(transform.position, wireCubeScale);
            }
        }
    }

    private void SpawnPoolObjects()
    {
        for (int i = 0; i < PoolObjects.Length; i++)
        {
            // Two entries with PoolAmount 3 and 5 give 8 instances.
            for (int j = 0; j < PoolObjects[i].PoolAmount; j++)
            {
                GameObject go = Instantiate(PoolObjects[i].ReferenceObject);
                AnimalAi goAnimalAi = go.GetComponent<AnimalAi>();

                if (PoolObjects[i].HolderParent)
                {
                    go.transform.parent = PoolObjects[i].HolderParent;
                }
                else
                {
                    go.transform.parent = myTransform;
                }
                //Select Original Spawn position
                selectedRandomPos = FncSelectRandomPos();
                //Layer Checking
                if (PoolObjects[i].IsLayerMaskOn)
                {
                    // Runs once per success: stepping k back on a wrong layer retries, up to 100
                    // tries, while a ray that hits nothing ends it. Without a spot on the mask the
                    // first random point is kept.
                    finalSelectedPosition = selectedRandomPos;
                    for (int k = 0, tries = 0; k < 1 && tries < 100; k++, tries++)
                    {
                        // Each try casts from a new random point, not from selectedRandomPos.
                        Ray ray = new Ray(FncSelectRandomPos(), Vector3.down);
                        RaycastHit hit;

                        if (Physics.Raycast(ray, out hit))
                        {
                            bool b = CheckSpawnLayer(SpawnLayerMask, hit.collider.gameObject.layer);

                            if (b) {
                                finalSelectedPosition = hit.point;
                            }
                            else {
                                k = k - 1; //Try to select position again
                            }
                        }
                    }
                    // Only layer-checked instances join ListAnimalAi, so FncPlayerChanged reaches
                    // only those.
                    ListAnimalAi.Add(go.GetComponent<AnimalAi>());
                }
                else
                {
                    finalSelectedPosition = FncSelectRandomPos();
                }

                go.transform.position = finalSelectedPosition;
                // The AnimalAi is told its spawner, spot and SpawnRadius before the object is
                // activated.
                goAnimalAi.FncSpawned(myTransform, finalSelectedPosition, SpawnRadius);
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs the helper for the current shape and returns the shared field it wrote; each call
    /// overwrites the previous point.
    /// </summary>
    public Vector3 FncSelectRandomPos()
    {
        if (GizmoShapes == EnumGizmoShapes.WireCircle)
        {
            SpawnInCircle(myTransform.position, SpawnRadius);
        }
        else if (GizmoShapes == EnumGizmoShapes.WireSphere)
        {
            SpawnInSphere(myTransform.position, SpawnRadius);
        }
        else if (GizmoShapes == EnumGizmoShapes.WireSquare)
        {
            SpawnInSquare(myTransform.position, SpawnAreaSize);
        }
        else if (GizmoShapes == EnumGizmoShapes.WireCube)
        {
            SpawnInCube(myTransform.position, SpawnAreaSize);
        }
        return selectRandomSpawnPos;
    }

    void SpawnInCircle(Vector3 pivot, float radius)
    {
        // The circle lies flat: its y becomes the z offset, and the height stays at the pivot's.
        Vector2 pos = Random.insideUnitCircle * radius;
        Vector3 finalPos = pivot + new Vector3(pos.x, 0, pos.y);

        selectRandomSpawnPos = finalPos;
    }

    void SpawnInSphere(Vector3 pivot, float radius)
    {
        // Picks any point within SpawnRadius of the pivot, height included.
        Vector3 pos = pivot + (Random.insideUnitSphere * radius);

        selectRandomSpawnPos = pos;
    }

    void SpawnInSquare(Vector3 pivot, Vector3 spawnArea)
    {
        // SpawnAreaSize is a half-extent: with (1, 1, 1) at pivot (10, 0, 5), x falls between 9
        // and 11 and z between 4 and 6.
        float _width = Random.Range(-spawnArea.x, spawnArea.x);
        float _depth = Random.Range(-spawnArea.z, spawnArea.z);

        Vector3 pos = pivot + new Vector3(_width, 0, _depth);

        selectRandomSpawnPos = pos;
    }

    void SpawnInCube(Vector3 pivot, Vector3 spawnArea)
    {
        float _width = Random.Range(-spawnArea.x, spawnArea.x);
        // Same as the square, plus a height offset within plus or minus spawnArea.y.
        float _height = Random.Range(-spawnArea.y, spawnArea.y);
        float _depth = Random.Range(-spawnArea.z, spawnArea.z);

        Vector3 pos = pivot + new Vector3(_width, _height, _depth);

        selectRandomSpawnPos = pos;
    }

    bool CheckSpawnLayer(LayerMask mask, int layer) {
        // True when the layer's bit is set in the mask: layer 8 is bit 256, and a mask of 257
        // stays 257 after the OR.
        if (mask == (mask | (1 << layer))) {
            return true;
        }
        else {
            return false;
        }
    }

    bool CheckTag(string objtag) {
        
        return false;
    }

    void CustomTimer()
    {
        // Counts down by scaled frame time and stops at zero.
        if (timerSpawnDelay > 0)
        {
            timerSpawnDelay -= Time.deltaTime;
            if (timerSpawnDelay <= 0)
            {
                timerSpawnDelay = 0;
            }
        }
    }

    public void FncPlayerChanged(Transform t)
    {
        // Passes the new target to every listed AnimalAi.
        for (int i = 0; i < ListAnimalAi.Count; i++)
        {
            ListAnimalAi[i].FncTargetChanged(t);
        }
    }
}
