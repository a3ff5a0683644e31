/*
 * Steers a NavMeshAgent every frame toward a stored point, set through FncTargetPos, or toward
 * Target's position when Target is assigned.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiTrackingBot : MonoBehaviour
{
    private Transform myTransform;
    public NavMeshAgent agent;

    public Transform Target;

    private Vector3 targetPosition;

    public float MoveSpeed = 2.0f;
    public float RotateSpeed = 2.0f;

    void Awake()
    {
        myTransform = transform;
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        TravelToPoint(targetPosition);

        // Target takes over from the stored point: both destinations are set in the same frame and
        // the later call wins.
        if (Target)
        {
            TravelToPoint(Target.position);
        }
        
    }

    void TravelToPoint(Vector3 targetPos)
    {
        agent.SetDestination(targetPos);
        agent.Resume();
        agent.speed = MoveSpeed;
        
    }

    public void FncTargetPos(Vector3 targetPos)
    {   
        targetPosition = targetPos;        
    }
    
}
