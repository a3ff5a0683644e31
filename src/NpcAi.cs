/*
 * Drives an enemy NPC through a NavMeshAgent. Update ticks several countdown timers, and while
 * ScManager reports the mission started and the NPC is alive, it runs the type-specific behaviour
 * once per UpdateDelay. Stationary units stand still and turn toward random points, or, once
 * alerted, toward a cover point or the target. Patrol units walk a Route's child points, or random
 * points around the start position. Hybrid units patrol but pause at points, turning in place
 * while timerPathPointDelay runs. FncPlayerIsDetected flags detection and, unless
 * MustReachDestinationPoint is set, turns the NPC into an alerted Stationary unit.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class NpcAi : MonoBehaviour
{
    public enum EnemyTypes
    {
        Stationary, //only one state, alert state, but npc has patrol and random movement
        Patrol, // npc has two states, casual state and alert state. npc always patrols
        /// <summary>
        /// Moves like Patrol, but pauses at each reached waypoint or new random target for half the
        /// ThinkingTime range, turning in place meanwhile.
        /// </summary>
        Hybrid
    }
    public EnemyTypes EnumEnemyType;

    public enum EnemyStates
    {
        Casual, //basic behaviour, patrol, random movement
        Alert//npc found player and behaves as enemy
    }
    public EnemyStates EnumEnemyState;

    public enum EnemyAnimStates
    {
        Idle,
        Walk,
        Run
    }
    public EnemyAnimStates EnumEnemyAnimState;

    public enum RouteFollowMethods
    {
        Loop, Reverse, Random
    }
    /// <summary>
    /// Chooses how SelectTargetPathPoint steps through a holder's children.
    /// </summary>
    public RouteFollowMethods EnumRouteFollowMethod;

    public enum CoverFollowMethods
    {
        Loop, Reverse, Random
    }
    public CoverFollowMethods EnumCoverFollowMethod = CoverFollowMethods.Random;

    //components
    private Transform myTransform;
    private Animator myAnimator;
    private Rigidbody myRigidbody;
    private NavMeshAgent myNavMeshAgent;
    private Vector3 myStartPos;
    private Quaternion myStartRot;

    [Space(5)]
    [Header("-----Target-----")]
    public Transform Target;

    [Space(5)]
    [Header("-----Route-----")]
    [Tooltip("If no Route is provided then Ai will do random patrol if its Patrol or Hybrid unit.")]
    public Transform Route;

    /// <summary>
    /// Index of the Route child used as the first waypoint; it must be below the Route's child
    /// count.
    /// </summary>
    public int RouteStartingPointId;  
    private bool isReversePath;
    public float MinDistToTargetPoint = 2.0f;
    /// <summary>
    /// Squared so FollowPath can compare against sqrMagnitude without a square root; the default
    /// 2.0 becomes 4.0.
    /// </summary>
    private float minDistToTargetPointSqr;   
    /// <summary>
    /// Route and cover selection share this index, because SelectTargetPathPoint advances the same
    /// counter for whichever holder it is given.
    /// </summary>
    private int targetAiPathPointId;
    private Vector3 targetAiPathPoint;
    /// <summary>
    /// Half-width of the square around the start position in which random X and Z targets are
    /// picked; 50 gives an area 100 units wide.
    /// </summary>
    public float RandomPatrolRange = 50.0f;

    [Space(5)]
    [Header("-----Cover-----")]
    public Transform CoverPointsHolder;
    /// <summary>
    /// Filled in StartBody from CoverPointsHolder's children, but only its length is read; cover
    /// positions come from the holder directly.
    /// </summary>
    private Transform[] coverPoints;
    private Vector3[] coverPositions;
    private float distFromTarget;

    private Vector3 moveDirection;
    /// <summary>
    /// Current destination and look point, shared by movement, LookAtTarget and the gizmo.
    /// </summary>
    private Vector3 targetPosition;
    private int animState = 0;

    [Space(5)]
    [Header("-----Bools-----")]
    public bool DebugMessages;
    public bool CanCover;
    public bool CanFollow;
    public bool CanSearchForPlayer;   
    private bool isInCover;
    private bool isFollowingPlayer;
    private bool isSearchingForPlayer;
    public bool IsPlayerDetected;
    public bool IsPlayerInSight;
    public bool IsReadyForAttack;   
    private bool isRotatingAllowed = true;
    private float minDistFromCoverPosSqr;
    private int randShootAnim = 0;

    [Space(5)]
    [Header("-----Sounds-----")]
    public AudioClip[] FootstepSound;

    private HashIds hashIdsScript;
    private int ignoreLayers;

    public bool MustReachDestinationPoint = true; //npc have to reach destination point before attacking player
    [Space(5)]
    [Header("-----Floats-----")]
    public float UpdateDelay = 0.5f;
    /// <summary>
    /// Countdown that gates TypeBehaviors; at zero, a behaviour pass is due.
    /// </summary>
    private float fpsDelay;
   
    public float CrouchSpeed = 0.3f;
    public float WalkSpeed = 1.0f;
    public float RunSpeed = 3.0f;
    public float RotateSpeed = 120.0f;
    public float AttackMeleeDist = 2.0f;
    public float AttackRangeDist = 30.0f;
    public float Slip = 0.1f;
    private float selectedMoveSpeed = 1.0f;
    public float GravityMult = 1.0f;
   
    /// <summary>
    /// Time left before SelectRandomTargetPos picks a new random point.
    /// </summary>
    private float timerThinkingDelay;
    /// <summary>
    /// While positive, UpdateBody holds the NPC still and turns it toward targetPosition.
    /// </summary>
    private float timerPathPointDelay;
    private float timerChangeShootAnimDelay;

    /// <summary>
    /// Minimum and maximum seconds between random target picks; Hybrid pauses use half of each
    /// bound, so 5 to 10 gives 2.5 to 5.
    /// </summary>
    public Vector2 ThinkingTime = new Vector2(5.0f, 10.0f);
    public bool IsDrawGizmos;

    [Space(5)]
    [Header("-----Animations-----")]
    public string AnimIdle = "Idle";
    public string AnimWalk = "WalkForward";
    public string AnimRun = "RunForward";

    public bool IsAlive = true;

    public float MinDistFromCoverPos = 2.0f;
    public bool IsRandomCoverPoint;


    public Color GizmoColor = Color.white;

    // Use this for initialization
    void Awake()
    {
        AwakeBody();
    }

    void Start()
    {
        StartBody();
    }

    // Update is called once per frame
    void Update()
    {
        //-------------------------
        //runs this body function all the time
        CustomTimer();

        UpdateBody();
        //-------------------------      

        //just for debugging
        if (Input.GetKey(KeyCode.U))
        {
            // Holding U forces detection every frame.
            FncPlayerIsDetected();
        }
    }

    void AwakeBody()
    {
        if (!myTransform) { myTransform = transform; }
        if (!myAnimator) { myAnimator = GetComponent<Animator>(); }
        if (!myRigidbody) { myRigidbody = GetComponent<Rigidbody>(); }
        if (!myNavMeshAgent) { myNavMeshAgent = GetComponent<NavMeshAgent>(); }

        // The start pose is captured only when still unset, with a zero vector or an all-zero
        // quaternion counting as unset.
        if (myStartPos == new Vector3(0.0f, 0.0f, 0.0f))
        {
            myStartPos = myTransform.position;
        }
        if (myStartRot == new Quaternion(0.0f, 0.0f, 0.0f, 0.0f))
        {
            myStartRot = myTransform.rotation;
        }
    }

    void StartBody()
    {
        // Needs an object tagged GameController carrying a HashIds component in the scene.
        hashIdsScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<HashIds>();

        if (EnumEnemyType == EnemyTypes.Patrol || EnumEnemyType == EnemyTypes.Hybrid)
        {
            if (Route)
            {
                // Only Patrol and Hybrid units with a Route start at the configured child;
                // FollowPath, the only reader of this point, runs only when a Route exists.
                targetAiPathPointId = RouteStartingPointId;
                targetAiPathPoint = Route.GetChild(targetAiPathPointId).position;
            }
        }
        minDistToTargetPointSqr = MinDistToTargetPoint * MinDistToTargetPoint;       

        minDistFromCoverPosSqr = MinDistFromCoverPos * MinDistFromCoverPos;        

        // With no CoverPointsHolder the array is empty, so the alerted cover branch skips
        // movement.
        coverPoints = new Transform[CoverPointsHolder ? CoverPointsHolder.childCount : 0];
        for (int i = 0; i < coverPoints.Length; i++)
        {
            coverPoints[i] = CoverPointsHolder.GetChild(i);
        }
    }

    void UpdateBody()
    {
        // Behaviour decisions run only after fpsDelay has counted down, while the turning below
        // runs every frame.
        if (GenericSingleton<ScManager>.Instance.IsMissionStarted && IsAlive)
        {   
            if (fpsDelay <= 0)
            {
                TypeBehaviors();
                fpsDelay = UpdateDelay;
            }

            //stationary ai must rotate or wait for path points

            if (EnumEnemyType == EnemyTypes.Stationary ||
                timerPathPointDelay > 0.0f)
            {
                // Stationary units, and any unit in a waypoint pause, turn toward targetPosition
                // each frame. Hybrid units also refresh the random target here, and a new pick
                // restarts the pause.
                LookAtTarget();

                if (EnumEnemyType == EnemyTypes.Hybrid)
                {
                    SelectRandomTargetPos();
                }
            }
        }
    }

    void TypeBehaviors()
    {
        if (EnumEnemyType == EnemyTypes.Stationary)
        {
            TypeStationary();
        }
        else
            if (EnumEnemyType == EnemyTypes.Patrol)
            {
            TypePatrol();
        }
        else
            if (EnumEnemyType == EnemyTypes.Hybrid)
        {
            TypeHybrid();
        }
    }

    void TypeStationary()
    {
        if (DebugMessages)
        {
            print("StationaryBehaviour()");
        }

        if (EnumEnemyState == EnemyStates.Casual)
        {
            SelectRandomTargetPos();
        }
        else
            if (EnumEnemyState == EnemyStates.Alert)
        {
            //move with point if found point

            if (CanCover)
            {
                //wander near cover points
                if (coverPoints.Length > 0)
                {
                    // Cover points are chosen with EnumRouteFollowMethod through the shared route
                    // index, so cover and route choices move the same counter.
                    targetPosition = CoverPointsHolder.GetChild(SelectTargetPathPoint(CoverPointsHolder)).position;
                    MoveCharacter(targetPosition, WalkSpeed);
                }
            }
            else
            {
                // An alerted unit without cover needs Target to be assigned.
                targetPosition = Target.position;
            }
        }

        // Speed is forced to zero after any movement call, so a Stationary unit never walks; it
        // only turns toward targetPosition in UpdateBody.
        myNavMeshAgent.speed = 0.0f;
    }

    void TypePatrol()
    {
        if (DebugMessages)
        {
            print("TypePatrol()");
        }

        if (Route)
        {
            // Patrol movement happens only in the Casual state; an alerted Patrol or Hybrid unit
            // keeps its last agent destination.
            if (EnumEnemyState == EnemyStates.Casual)
            {
                FollowPath();
            }
        }
        else
        {
            if (EnumEnemyState == EnemyStates.Casual)
            {
                RandomPatrol();
            }
        }

    }

    void TypeHybrid()
    {
        if (DebugMessages)
        {
            print("TypeHybrid()");
        }

        // Hybrid shares patrol movement, and its pauses come from the timers set in FollowPath and
        // SelectRandomTargetPos.
        TypePatrol();
    }

    void FollowPath()
    {
        if (DebugMessages)
        {
            print("FollowPath()");
        }

        //if target point has reached, select new target

        Vector3 targetTempPos = new Vector3(targetAiPathPoint.x, 0.0f, targetAiPathPoint.z) - new Vector3(myTransform.position.x, 0.0f, myTransform.position.z);
        // Distance is measured on the XZ plane only, so height differences don't block arrival; a
        // flat gap of 1.5 units gives 2.25, under the default 4.
        float sqrLen = targetTempPos.sqrMagnitude;

        if (sqrLen < minDistToTargetPointSqr)
        {
            if (EnumEnemyType == EnemyTypes.Hybrid)
            {
                timerPathPointDelay = UnityEngine.Random.Range(ThinkingTime.x * 0.5f, ThinkingTime.y * 0.5f);
            }

            // The unit becomes ready only if the player was detected before it reached this
            // waypoint, which is how MustReachDestinationPoint takes effect.
            if (IsPlayerDetected)
            {
                IsReadyForAttack = true;                            
            }
            else
            {
                IsReadyForAttack = false;
            }

            // A new waypoint is chosen only on arrival, so the NPC keeps heading to the same point
            // until it is within MinDistToTargetPoint.
            targetAiPathPoint = Route.GetChild(SelectTargetPathPoint(Route)).position;
        }


        //travel to target pos

        targetPosition = targetAiPathPoint;
        MoveCharacter(targetPosition, WalkSpeed);
    }

    int SelectTargetPathPoint(Transform path)
    {
        if (DebugMessages)
        {
            print("SelectTargetPathPoint()");
        }

        // Loop wraps around, so with three children the index runs 1, 2, 0, 1 and so on.
        if (EnumRouteFollowMethod == RouteFollowMethods.Loop)
        {
            targetAiPathPointId++;

            if (targetAiPathPointId >= path.childCount)
            {
                targetAiPathPointId = 0;
            }
        }
        else
            if (EnumRouteFollowMethod == RouteFollowMethods.Reverse)
        {
            // Reverse goes back and forth between the ends, flipping direction on the step that
            // lands on an end; with four children, starting from 0, the sequence is 1, 2, 3, 2, 1,
            // 0, 1.
            if (isReversePath)
            {
                targetAiPathPointId--;
                if (targetAiPathPointId <= 0)
                {
                    targetAiPathPointId = 0;
                    isReversePath = false;
                }
            }
            else
            {
                targetAiPathPointId++;
                if (targetAiPathPointId >= path.childCount - 1)
                {
                    targetAiPathPointId = path.childCount - 1;
                    isReversePath = true;
                }
            }

            if (targetAiPathPointId >= path.childCount)
            {
                isReversePath = true;
            }
        }
        else
            if (EnumRouteFollowMethod == RouteFollowMethods.Random)
        {
            // Integer Range excludes the upper bound, so any child can be picked, including the
            // current one again.
            targetAiPathPointId = UnityEngine.Random.Range(0, path.childCount);

            if (targetAiPathPointId >= path.childCount)
            {
                targetAiPathPointId = 0;
            }
        }

        return targetAiPathPointId;
    }

    void RandomPatrol()
    {
        if (DebugMessages)
        {
            print("RandomPatrol()");
        }

        // The same destination is resent until the thinking timer expires and a new point is
        // picked.
        MoveCharacter(SelectRandomTargetPos(), WalkSpeed);
    }

    Vector3 SelectRandomTargetPos()
    {
        if (DebugMessages)
        {
            print("SelectRandomTargetPos()");
        }

        if (timerThinkingDelay <= 0.0f)
        {
            //select new target
            if (EnumEnemyType == EnemyTypes.Hybrid)
            {
                timerPathPointDelay = UnityEngine.Random.Range(ThinkingTime.x * 0.5f, ThinkingTime.y * 0.5f);
            }

           // The offset is taken from the start position, not the current one, so targets stay
           // inside the gizmo's square at the start height.
           targetPosition = myStartPos + new Vector3(
                UnityEngine.Random.Range(-RandomPatrolRange, RandomPatrolRange), 
                0.0f, 
                UnityEngine.Random.Range(-RandomPatrolRange, RandomPatrolRange));                                                           

            timerThinkingDelay = UnityEngine.Random.Range(ThinkingTime.x, ThinkingTime.y);
        }

        return targetPosition;
    }

    void MoveCharacter(Vector3 targetPos, float moveSpeed)
    {
        if (DebugMessages)
        {
            print("MoveCharacter()");
        }

        // Setting destination makes the agent plan a path there, and speed caps how fast it
        // follows that path.
        myNavMeshAgent.destination = targetPos;
        myNavMeshAgent.speed = moveSpeed;
    }

    void RotateCharacter(Vector3 targetPos, float rotateSpeed)
    {
        if (DebugMessages)
        {
            print("RotateCharacter()");
        }

        //rotatespeed since it uses nav mesh agent rotation

        myNavMeshAgent.destination = targetPos;
        // The agent's angularSpeed is in degrees per second.
        myNavMeshAgent.angularSpeed = rotateSpeed;

        if (EnumEnemyType == EnemyTypes.Stationary ||
            timerPathPointDelay > 0.0f)
        {
            myNavMeshAgent.speed = 0.0f;

           
            
            // Flattening the target to this height keeps the turn level, so the NPC yaws without
            // pitching.
            targetPos.y = myTransform.position.y;

            // Each frame turns by at most rotateSpeed × deltaTime × 0.05 radians; the default 120
            // at 60 fps gives 0.1 radians, about 5.7 degrees.
            var targetRotation = targetPos - myTransform.position;

            // The step size is equal to speed times frame time.
            var singleStep = rotateSpeed * Time.deltaTime * 0.05f;

            // Rotate the forward vector towards the target direction by one step
            Vector3 newDir = Vector3.RotateTowards(myTransform.forward, targetRotation, singleStep, 0.0f);

            // Calculate a rotation a step closer to the target and applies rotation to this object
            myTransform.rotation = Quaternion.LookRotation(newDir);

        }
    }

    void LookAtTarget()
    {
        RotateCharacter(targetPosition, RotateSpeed);
    }

    void Attack()
    {
        if (IsPlayerDetected)
        {
            if (IsPlayerInSight)
            {
                // Melee applies at AttackMeleeDist or closer and ranged up to AttackRangeDist;
                // beyond that, nothing happens.
                if (distFromTarget <= AttackMeleeDist)
                {
                    
                    AttackMelee();
                }
                else
                    if (distFromTarget > AttackMeleeDist && distFromTarget <= AttackRangeDist)
                {
                    
                    AttackRanged();
                }
            }
        }
    }

    void AttackMelee()
    {
    }

    void AttackRanged()
    {
    }

    public void FncReset()
    {
        if (DebugMessages)
        {
            print("Reset()");
        }
    }

    void Defend()
    {
    }

    public void FncPlayerIsDetected()
    {
        IsPlayerDetected = true;

        // With MustReachDestinationPoint set, detection only flags the player, and FollowPath sets
        // IsReadyForAttack at the next waypoint. Without it, the NPC becomes an alerted Stationary
        // unit at once and stops moving.
        if (!MustReachDestinationPoint)
        {
            IsReadyForAttack = true;
            EnumEnemyState = EnemyStates.Alert;
            EnumEnemyType = EnemyTypes.Stationary;
        }

        if (CanCover)
        {

        }
    }

    void OnDrawGizmos()
    {
        if (IsDrawGizmos)
        {
            // The box outlines the random patrol square around the start position, as a cube with
            // sides of 2 × RandomPatrolRange; the red sphere marks targetPosition.
            Gizmos.color = GizmoColor;

            //draw random patrol sphere
            Gizmos.DrawWireCube(myStartPos, new Vector3(RandomPatrolRange * 2.0f, RandomPatrolRange * 2.0f, RandomPatrolRange * 2.0f));

            Gizmos.color = Color.red;

           
            Gizmos.DrawWireSphere(targetPosition, 2.0f);
        }
    }

    void CustomTimer()
    {
        // Each timer counts down to exactly zero and stays there, and a positive value means it is
        // running.
        if (fpsDelay > 0)
        {
            fpsDelay -= Time.deltaTime;
            if (fpsDelay <= 0) { fpsDelay = 0; }
        }

        if (timerThinkingDelay > 0)
        {
            timerThinkingDelay -= Time.deltaTime;
            if (timerThinkingDelay <= 0)
            {
                timerThinkingDelay = 0;
            }
        }

        if (timerPathPointDelay > 0.0f)
        {
            timerPathPointDelay -= Time.deltaTime;
            if (timerPathPointDelay <= 0)
            {
                timerPathPointDelay = 0;
            }
        }

        if (timerChangeShootAnimDelay > 0.0f)
        {
            timerChangeShootAnimDelay -= Time.deltaTime;
            if (timerChangeShootAnimDelay <= 0)
            {
                timerChangeShootAnimDelay = 0;
            }
        }          
    }

    void NpcAlert()
    {
        Attack();
    }
}
