/*
 * Gives an enemy line-of-sight checks. A trigger records when the player enters or leaves. While
 * the player is inside, each frame casts a ray toward it and calls EnemyAi.FncPlayerInSight if the
 * first collider hit is tagged Player.
 */
using UnityEngine;

public class EnemyEyeSight : MonoBehaviour
{
    public float EyeSightRange = 200f;
    public GameObject Self;

    private Transform mTransform;

    private Transform player;

    private bool isPlayerInTrigger;
    private bool isPlayerInSight;

    private EnemyAi enemyAiScript;

    private int layerMask;
    // Start is called before the first frame update
    void Start()
    {
        mTransform = transform;
        // An assigned Self supplies the EnemyAi; otherwise the nearest one on this object or its
        // parents is used.
        if (Self) {
            enemyAiScript = Self.GetComponent<EnemyAi>();
        }
        else {
            enemyAiScript = transform.GetComponentInParent<EnemyAi>();
        }

        layerMask = 1 << LayerMask.NameToLayer("Player");
    }

    void zUpdate()
    {
    }

    void Update() {
        if (isPlayerInTrigger) {
            RaycastHit hit;
            Vector3 dir = player.position - mTransform.position;
            Ray ray = new Ray(mTransform.position, dir);

            // The ray has no length limit and stops at the first collider, so anything in between
            // blocks the view.
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.CompareTag("Player")) {
                    Debug.DrawRay(mTransform.position, hit.point - mTransform.position, Color.red);
                    isPlayerInSight = true;
                    // This fires on every frame the player stays visible.
                    enemyAiScript.FncPlayerInSight();
                }
                else {
                    Debug.DrawRay(mTransform.position, hit.point - mTransform.position, Color.green);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            player = other.transform;
            isPlayerInTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInTrigger = false;
        }
    }
}
