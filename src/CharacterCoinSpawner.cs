/*
 * Runs a civilian fare. FncChosenOne selects it, picks a random coin prefab whose index sets
 * MissionLevel, and parents that coin above its head. While the civilian is selected, Update walks
 * it toward a slow-moving Player within 5 units and starts the mission on contact, unselecting
 * every other ChosenOne. It then rides at the player's CivilianSeat until FncDestinationReached
 * ends the mission. After that it walks off, resets once it is more than 5 units away, and asks
 * each CivilianSpawnArea to choose a new fare.
 */
using System;
using UnityEngine;

public class CharacterCoinSpawner : MonoBehaviour
{
    public Material MaterialOrg;
    public Material MaterialForTaxi;
    public GameObject[] Coins;
    public bool IsSelected;

    public int MissionLevel { get; private set; }

    private GameObject player;
    private Vector3 civilianStartPos;
    private bool isMissionStarted;

    private bool isMissionEnded = true;

    // Use this for initialization
    void Awake()
    {
        // Keeps the first child's material instance so it can be restored after the ride material
        // is applied.
        MaterialOrg = transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material;
        player = GameObject.FindGameObjectWithTag("Player");
        civilianStartPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsSelected)
        {
            float distFromPlayer = Vector3.Distance(player.transform.position, transform.position);

            // Within 5 units and before a mission, the normal look is restored, and the civilian
            // approaches only while the player's rigidbody moves under 2 units per second.
            if (distFromPlayer < 5.0f && !isMissionStarted)
            {
                transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = MaterialOrg;

                Rigidbody playerRb = player.GetComponent<Rigidbody>();

                if (playerRb.velocity.magnitude < 2.0f)
                {
                    transform.LookAt(player.transform.position);
                    // Moves 0.05 units along its new facing each frame, so approach speed depends
                    // on frame rate.
                    transform.Translate(Vector3.forward * 0.05f);
                    if (distFromPlayer < 1.0f)
                    {
                        //mission has started. give fare for player



                        isMissionStarted = true;
                        isMissionEnded = false;

                        // Renaming first lets the loop skip this object while it is still tagged
                        // ChosenOne; every other ChosenOne is reset and loses its child at index
                        // 2.
                        name = "CivilianFare";
                        GameObject[] cTags = GameObject.FindGameObjectsWithTag("ChosenOne");

                        for (int i = 0; i < cTags.Length; i++)
                        {
                            if (cTags[i].name != "CivilianFare")
                            {
                                cTags[i].name = "Civilian";
                                cTags[i].tag = "Untagged";
                                cTags[i].GetComponent<CharacterCoinSpawner>().IsSelected = false;
                                GameObject.Destroy(cTags[i].transform.GetChild(2).gameObject);
                            }
                        }
                    }
                }
            }
            else
                if (isMissionStarted && !isMissionEnded)
                {
                    // While riding, the civilian is pinned each frame to the player's CivilianSeat
                    // child and matches the player's rotation.
                    transform.position = player.transform.Find("CivilianSeat").position;
                    transform.rotation = player.transform.rotation;
                    transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = MaterialForTaxi;
                }
                else
                    if (isMissionStarted && isMissionEnded)
                {
                    transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = MaterialOrg;
                    transform.Translate(Vector3.forward * 0.05f);
                    // Once more than 5 units away, the civilian returns to its start position,
                    // drops its selection and its index-2 child, and every spawn area is asked to
                    // pick a new fare.
                    if (distFromPlayer > 5.0f)
                    {
                        name = "Civilian";
                        gameObject.tag = "Untagged";
                        isMissionStarted = false;
                        GetComponent<CharacterCoinSpawner>().IsSelected = false;
                        transform.position = civilianStartPos;
                        GameObject.Destroy(transform.GetChild(2).gameObject);

                        GameObject[] areaTags = GameObject.FindGameObjectsWithTag("CivilianSpawnArea");
                        for (int i = 0; i < areaTags.Length; i++)
                        {
                            areaTags[i].GetComponent<AreaSpawn>().FncChooseCivilianFare();
                        }
                    }
                }
        }
    }

    public void FncChosenOne()
    {
        IsSelected = true;
        // Integer Random.Range excludes the upper bound, so with 3 coins randIndex is 0 to 2 and
        // MissionLevel is 1 to 3; an empty Coins array throws on indexing.
        int randIndex = UnityEngine.Random.Range(0, Coins.Length);
        MissionLevel = randIndex + 1;
        // The coin spawns the object's local Y scale plus one unit above its origin, so a scale of
        // 1 puts it 2 units up.
        GameObject missionCoin = Instantiate(Coins[randIndex], transform.position + new Vector3(0.0f, transform.localScale.y + 1.0f, 0.0f), Quaternion.identity);
        missionCoin.transform.SetParent(transform);
        name = "ChosenOne";
        gameObject.tag = "ChosenOne";
    }

    public void FncDestinationReached()
    {
        // Does nothing unless a ride is underway. Otherwise it ends the ride, drops the civilian
        // just above the player and faces it toward a random point 10 to 49 units off on X and Z.
        if (isMissionStarted)
        {
            isMissionEnded = true;
            gameObject.transform.position = player.transform.position + new Vector3(0.0f, 0.2f, 0.0f);
            transform.LookAt(player.transform.position + new Vector3(UnityEngine.Random.Range(10, 50), 0.0f, UnityEngine.Random.Range(10, 50)));
        }
    }
}
