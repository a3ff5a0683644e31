using UnityEngine;

/// <summary>
/// Base of the living things: caches the components an AI drives and knows whether it is alive.
/// </summary>
public class Thing : MonoBehaviour
{
    [Header("-----Thing.cs-----")]
    public bool IsAlive = true;

    protected Transform myTransform;
    protected Animator myAnimator;
    protected Animation myAnimation;
    protected UnityEngine.AI.NavMeshAgent myNavMeshAgent;

    protected void Awake()
    {
        myTransform = transform;
        myAnimator = GetComponent<Animator>();
        myAnimation = GetComponent<Animation>();
        myNavMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    public void FncReset()
    {
        IsAlive = true;
    }
}
