/*
 * Scatters randomly picked prefabs at random points inside the box set by this object's position
 * and scale. It then picks one spawned object at random and calls FncChosenOne on its
 * CharacterCoinSpawner. GetObjectPosition writes the shared fields spawnPosition and
 * randObjectNumber, which Start reads right after each call.
 */
using UnityEngine;

public class AreaSpawn : MonoBehaviour {

    public int NumberOfSpawns = 10;
    public GameObject[] ObjectsToSpawn;

    private GameObject[] SpawnedObjects;
    private Vector3[] positionsTaken;
    private Vector3 spawnPosition;

    private float posX, posZ;
    private int randObjectNumber, chosenObjectNumber;

    // Use this for initialization
    void Start () {

        SpawnedObjects = new GameObject[NumberOfSpawns];
        positionsTaken = new Vector3[NumberOfSpawns];

        for (int i = 0; i < NumberOfSpawns; i++)
        {
            //generate a new position after ensuring its a free spot on map
            GetObjectPosition();
            positionsTaken[i] = spawnPosition;

            // Each earlier position is checked; on an exact match a new position is drawn and j--
            // makes the next pass test the same index again.
            for (int j = 0; j < i; j++)
            {
                if (positionsTaken[j] == spawnPosition)
                {
                    GetObjectPosition();
                    j--;
                }
                else
                {
                    positionsTaken[i] = spawnPosition;
                }
            }

            // With int arguments the max is excluded, so rotY is a whole number from 0 to 359.
            float rotY = Random.Range(0, 360);

            // The prefab index comes from the same GetObjectPosition call that produced this
            // position.
            SpawnedObjects[i] = Instantiate(ObjectsToSpawn[randObjectNumber], spawnPosition, Quaternion.Euler(0, rotY, 0));
        }

        FncChooseCivilianFare();
    }
    //visualise area size
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(this.transform.position, this.transform.localScale);
    }

    //generate a random spawn position
    void GetObjectPosition()
    {
        // Example: localScale.x 20 and position.x 5 give posX between -5 and 15, while y stays at
        // this object's height.
        posX = Random.Range(-transform.localScale.x / 2, transform.localScale.x / 2) + this.transform.position.x;
        posZ = Random.Range(-transform.localScale.z / 2, transform.localScale.z / 2) + this.transform.position.z;
        spawnPosition = new Vector3(posX, this.transform.position.y, posZ);

        randObjectNumber = Random.Range(0, ObjectsToSpawn.Length);
    }

    public void FncChooseCivilianFare()
    {
        // NumberOfSpawns must be at least one for this index to exist, and the chosen object needs
        // a CharacterCoinSpawner component.
        chosenObjectNumber = Random.Range(0, SpawnedObjects.Length);

        SpawnedObjects[chosenObjectNumber].GetComponent<CharacterCoinSpawner>().FncChosenOne();
    }
}
