using UnityEngine;

public class EyeSight : MonoBehaviour
{
    public float EyeSightRange = 20f;

    private Transform mTransform;

    private Transform player;

    private bool isPlayerInSight;

    private EnemyAi enemyAiScript;
    // Start is called before the first frame update
    void Start()
    {
        mTransform = transform;
        // Expects EnemyAi on the root of the hierarchy, not on a parent in between.
        enemyAiScript = transform.root.GetComponent<EnemyAi>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayerInSight) {
            RaycastHit hit;

            // The second argument is a direction, so passing the player's world position aims the
            // ray from the origin toward that point.
            if (Physics.Raycast(mTransform.position, player.position, out hit)) {

            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
        }
    }
}
