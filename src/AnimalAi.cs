/*
 * Runs an animal's behaviour from its horizontal distance to a primary target, using nested ranges
 * checked from smallest to largest: attack, hunt, sense and active. Inside the attack, hunt and
 * sense ranges it turns toward or chases the target. Inside only the active range it wanders
 * between random travel points taken from NpcSpawner. It picks a new point on arrival or whenever
 * the randomized think timer runs out. Beyond the active range the NavMeshAgent is switched off.
 * The animator's integer "State" and bool "Attack" follow each choice. On death a respawn timer
 * starts, and ObjectHandler.FncReset is called when it ends. Members such as IsAlive, myTransform
 * and myNavMeshAgent are inherited from Thing.
 */
using UnityEngine;

//Place this script on the parent of the animal/enemy. Assign all required components via the editor.
public class AnimalAi : Thing
{
    [Header("-----AnimalAi.cs-----")]
    public bool IsDebug;
    public bool IsDrawGizmos;
    [System.Serializable]
    public class ClassSenses
    {
        [Tooltip("The range from Player in which this AI activates. Beyond this range the AI is sleep mode.")]
        public float ActiveRangeFromPlayer = 150;
        /// <summary>
        /// In this class it is only drawn as a gizmo and overwritten by the FncSpawned overloads.
        /// </summary>
        public float TravelRange = 100;
        /// <summary>
        /// Once the horizontal distance to targetTravelPos drops below this, a new travel point is
        /// chosen.
        /// </summary>
        public float MinDistToTravelPos = 2;

        /// <summary>
        /// The ranges are tested attack, hunt, sense, then active, so they only make sense nested.
        /// With the defaults, a target 10 units away fails the check against 2 and passes the one
        /// against 18, so the animal hunts. At 19 units it senses, and at 25 units it wanders.
        /// </summary>
        public float SenseRange = 20;
        public float HuntRange = 18;
        public float AttackRange = 2;
    }
    public ClassSenses ClsSenses;

    [System.Serializable]
    public class ClassGizmos
    {
        public Color ActiveRangeColor = Color.white;
        public Color TravelRangeColor = Color.gray;
        public Color TravelPointColor = Color.blue;
        public Color SenseRangeColor = Color.green;
        public Color HuntRangeColor = Color.yellow;
        public Color AttackRangeColor = Color.red;
    }
    public ClassGizmos ClsGizmos;

    [System.Serializable]
    public class ClassAnimations
    {
        public string Idle = "Idle";
        public string Walk = "Walk";
        public string Run = "Run";
        public string Attack = "Attack";
        public string Death = "Death";
        public string Sense = "Sense";
        public string Taunt = "Taunt";
        public float CrossfadeSpeed = 0.3f;
    }
    public ClassAnimations ClsAnimations;

    //animal data  //if changed, dont forget animalpooler
    [System.Serializable]
    public class ClassData
    {
        public string[] TargetTags;
        private Transform target;
        public bool LookAtTargetWhileAttacking;
        public Transform SpawnPoint;
        public float WalkSpeed = 1;
        public float RunSpeed = 3;
        public float RotateSpeed = 200;
        /// <summary>
        /// A downward ray from a candidate travel point must hit a collider whose layer bit is set
        /// here for the point to be snapped to the ground.
        /// </summary>
        public LayerMask TravelLayerMask;    //same as terrain
    }
    public ClassData ClsData;

    /// <summary>
    /// x is the minimum and y the maximum delay in seconds. A value is drawn with Random.Range each
    /// time the timer restarts, so the defaults give 5 to 15 seconds.
    /// </summary>
    public Vector2 ThinkTimeDelay = new Vector2(5, 15);
    /// <summary>
    /// Seconds between PlayDeadState and the ObjectHandler reset in CustomTimer.
    /// </summary>
    public float RespawnDelay = 10;

    //other
    Transform primaryTarget;
    Vector3 targetTravelPos;
    /// <summary>
    /// A zero vector counts as unset. Start and the gizmo then fall back to the current position.
    /// </summary>
    Vector3 startSpawnPosition;
    /// <summary>
    /// Set true by the attack, hunt and sense bands, and cleared only by the active-only band or
    /// the out-of-range band. Update wanders only while this is false and isTargetNearBy is true.
    /// </summary>
    bool isTargetInSight;
    bool isTargetNearBy;
    ObjectHandler _objectHandlerScript;
    /// <summary>
    /// The lazy getters cache the first component found and search again only while the cache is
    /// null.
    /// </summary>
    ObjectHandler objectHandlerScript
    {
        get
        {
            if (!_objectHandlerScript)
            {
                _objectHandlerScript = GetComponentInChildren<ObjectHandler>();
            }
            return _objectHandlerScript;
        }
    }
    vCharacterStandalone _vCharacterStandaloneScript;
    vCharacterStandalone vCharacterStandaloneScript
    {
        get
        {
            if (!_vCharacterStandaloneScript)
            {
                _vCharacterStandaloneScript = GetComponentInChildren<vCharacterStandalone>();
            }
            return _vCharacterStandaloneScript;
        }
    }
    AnimalPooler _animalPoolerScript;
    /// <summary>
    /// Prefers the pooler held by the ScManager singleton and falls back to a scene search.
    /// </summary>
    AnimalPooler animalPoolerScript
    {
        get
        {
            if (!_animalPoolerScript)
            {
                if (GenericSingleton<ScManager>.Instance.AnimalPoolerScript)
                {
                    _animalPoolerScript = GenericSingleton<ScManager>.Instance.AnimalPoolerScript;
                }
                else
                {
                    _animalPoolerScript = FindObjectOfType<AnimalPooler>();
                }
            }
            return _animalPoolerScript;
        }
    }
    AnimalSpawnPoint animalSpawnPointScript;
    NpcSpawner _NpcSpawnerScript;
    NpcSpawner NpcSpawnerScript
    {
        get
        {
            if (!_NpcSpawnerScript)
            {
                _NpcSpawnerScript = FindObjectOfType<NpcSpawner>();
            }
            return _NpcSpawnerScript;
        }
    }
    UnityEngine.AI.NavMeshPath myPath;
    float timerThinkDelay;
    float timerRespawnDelay;

    /// <summary>
    /// When reused from a pool, a live handler gets the full AI reset and a dead one gets
    /// ObjectHandler.FncReset. The agent is then disabled here, and the next Update's distance
    /// check turns it back on.
    /// </summary>
    void OnEnable()
    {
        if (objectHandlerScript)
        {
            timerRespawnDelay = 0;
            if (objectHandlerScript.IsAlive)  //if during pooling/spawning
            {
                FncResetAnimalAi();
            }
            else
            {
                objectHandlerScript.FncReset();
            }

            SelectRandomTravelPoint();
        }
        timerThinkDelay = Random.Range(ThinkTimeDelay.x, ThinkTimeDelay.y);
        if (myNavMeshAgent)
        {
            myNavMeshAgent.enabled = false;
        }
    }
    void Start()
    {
        // Requires TargetTags to have at least one entry and an object with the first tag to
        // exist. Otherwise FindGameObjectWithTag returns null and reading .transform throws.
        primaryTarget = GameObject.FindGameObjectWithTag(ClsData.TargetTags[0]).transform;
        if (!ClsData.SpawnPoint)
        {
            ClsData.SpawnPoint = myTransform;
        }
        // A position set earlier by FncSpawned is kept. Only the unset zero value is replaced.
        if (startSpawnPosition == new Vector3(0, 0, 0))
        {
            startSpawnPosition = myTransform.position;
        }
        targetTravelPos = startSpawnPosition;

        myPath = new UnityEngine.AI.NavMeshPath();
    }

    /// <summary>
    /// The timers run first, then the distance band is chosen. Wandering runs only when the target
    /// is inside the active range but outside the sense range.
    /// </summary>
    void Update()
    {
        CustomTimer();
        if (IsAlive)
        {
            CalculateDistFromTargetPos();
            if (isTargetNearBy && !isTargetInSight)
            {
                CalculateDistFromTravelPos();
            }
        }
        else if (myAnimator)
        {
            PlayDeadState();
        }
    }
    void OnDrawGizmos()
    {
        if (IsDrawGizmos)
        {
            //load if not loaded yet
            if (!myTransform)
            {
                // Gizmos can be drawn in the editor before Awake has run, so Awake is called to
                // fill myTransform.
                Awake();
            }

            //General Info
            Gizmos.color = ClsGizmos.ActiveRangeColor;
            Gizmos.DrawWireSphere(myTransform.position, ClsSenses.ActiveRangeFromPlayer);

            //Travel info
            Gizmos.color = ClsGizmos.TravelRangeColor;
            if (startSpawnPosition != new Vector3(0, 0, 0))
            {
                Gizmos.DrawWireSphere(startSpawnPosition, ClsSenses.TravelRange);
            }
            else
            {
                Gizmos.DrawWireSphere(transform.position, ClsSenses.TravelRange);
            }
            Gizmos.color = ClsGizmos.TravelPointColor;
            Gizmos.DrawWireSphere(targetTravelPos, 3);

            //Action Info
            Gizmos.color = ClsGizmos.SenseRangeColor;
            Gizmos.DrawWireSphere(myTransform.position, ClsSenses.SenseRange);
            Gizmos.color = ClsGizmos.HuntRangeColor;
            Gizmos.DrawWireSphere(myTransform.position, ClsSenses.HuntRange);
            Gizmos.color = ClsGizmos.AttackRangeColor;
            Gizmos.DrawWireSphere(myTransform.position, ClsSenses.AttackRange);
        }
    }
    void SelectRandomTravelPoint()
    {
        // Loop repeats while the ray hits a layer outside TravelLayerMask, up to 100 rays; a ray
        // that hits nothing, or the last try, ends it and the unprojected point is kept.
        for (int i = 0, tries = 0; i < 1 && tries < 100; i++, tries++)
        {
            //pick new point
            targetTravelPos = NpcSpawnerScript.FncSelectRandomPos();

            Ray ray = new Ray(targetTravelPos, Vector3.down);
            RaycastHit hits;
            if (Physics.Raycast(ray, out hits))
            {
                // Accepts the hit only if its layer's bit is in TravelLayerMask. Otherwise i is
                // decremented so the loop tries again.
                if (CheckSpawnLayer(ClsData.TravelLayerMask, hits.collider.gameObject.layer))
                {
                    targetTravelPos = hits.point;
                }
                else
                {
                    i--;
                }
            }
        }
    }
    void CalculateDistFromTravelPos()
    {
        float distTravelPos = GetDistance(targetTravelPos, myTransform.position);
        if (distTravelPos < ClsSenses.MinDistToTravelPos)
        {
            SelectRandomTravelPoint();
        }

        TravelToTargetPos(targetTravelPos, ClsData.WalkSpeed, ClsData.RotateSpeed);
    }

    /// <summary>
    /// Every band inside the active range enables the agent before acting. The sense-and-hunt bands
    /// set isTargetInSight, which suppresses wandering and think-timer repicks.
    /// </summary>
    void CalculateDistFromTargetPos()
    {
        if (primaryTarget)
        {
            float distTargetPos = GetDistance(primaryTarget.position, myTransform.position);
            if (distTargetPos < ClsSenses.AttackRange)
            {
                ActivateNavMeshAgent(true);
                AttackTarget();
            }
            else if (distTargetPos < ClsSenses.HuntRange)
            {
                ActivateNavMeshAgent(true);
                HuntTarget();
            }
            else if (distTargetPos < ClsSenses.SenseRange)
            {
                ActivateNavMeshAgent(true);
                SenseTarget();
            }
            else if (distTargetPos < ClsSenses.ActiveRangeFromPlayer)
            {
                ActivateNavMeshAgent(true);
                isTargetInSight = false;
                isTargetNearBy = true;
            }
            else
            {
                ActivateNavMeshAgent(false);
                DebugMessage("CalculateDistFromTargetPos().else");
                isTargetInSight = false;
                isTargetNearBy = false;
            }
        }
    }
    void AttackTarget()
    {
        DebugMessage("AnimalAi_cs.AttackTarget()");
        isTargetInSight = true;
        // A speed of 0 lets the agent rotate toward the target without advancing. State 0 is
        // written after TravelToTargetPos sets 1, so the idle value wins.
        TravelToTargetPos(primaryTarget.position, 0, ClsData.RotateSpeed);
        if (ClsData.LookAtTargetWhileAttacking)
        {
            // Uses the animal's own height so LookAt only changes yaw.
            Vector3 lookPos = new Vector3(primaryTarget.position.x, myTransform.position.y, primaryTarget.position.z);
            myTransform.LookAt(lookPos);
        }
        SetAnimatorParameter("State", 0);
        SetAnimatorParameter("Attack", true);
    }
    void HuntTarget()
    {
        DebugMessage("AnimalAi_cs.HuntTarget()");
        isTargetInSight = true;
        TravelToTargetPos(primaryTarget.position, ClsData.RunSpeed, ClsData.RotateSpeed);
        // Written after TravelToTargetPos, so State 2 overrides the 1 set there while a path
        // exists.
        SetAnimatorParameter("State", 2);
        SetAnimatorParameter("Attack", false);
    }
    void SenseTarget()
    {
        DebugMessage("AnimalAi_cs.SenseTarget()");
        isTargetInSight = true;
        TravelToTargetPos(primaryTarget.position, 0, ClsData.RotateSpeed);
        SetAnimatorParameter("State", 0);
        SetAnimatorParameter("Attack", false);
    }

    /// <summary>
    /// Awake is called if it has not run yet, as on an inactive object, so myTransform exists. The
    /// non-zero start position set here is then kept by Start.
    /// </summary>
    public void FncSpawned(Transform spawnerPoint, Vector3 strtPos, float travelDist)
    {
        if (!myTransform)
        {
            Awake();
        }

        ClsData.SpawnPoint = spawnerPoint;
        startSpawnPosition = strtPos;
        ClsSenses.TravelRange = travelDist;
    }
    /// <summary>
    /// Keeps the spawn point script and takes the travel range from its SpawnRadius.
    /// </summary>
    public void FncSpawned(AnimalSpawnPoint asp, Transform strtPoint)
    {
        if (!myTransform)
        {
            Awake();
        }

        this.animalSpawnPointScript = asp;
        this.ClsData.SpawnPoint = strtPoint;
        this.startSpawnPosition = strtPoint.position;
        this.ClsSenses.TravelRange = animalSpawnPointScript.SpawnRadius;
    }
    /// <summary>
    /// Returns the animator to idle, resets the character, and has the pooler choose a random point
    /// for this object. It then runs the base FncReset.
    /// </summary>
    public void FncResetAnimalAi()
    {
        SetAnimatorParameter("State", 0);
        SetAnimatorParameter("Attack", false);
        PlayAnimationDirectly(ClsAnimations.Idle, 0.1f);
        if (vCharacterStandaloneScript)
        {
            vCharacterStandaloneScript.FncReset();
        }
        if (animalPoolerScript)
        {
            animalPoolerScript.FncSelectRandomPoint(gameObject);
        }

        FncReset();
    }
    public void FncTargetChanged(Transform t)
    {
        primaryTarget = t;
    }

    void SetAnimatorParameter(string parameterName, bool isOn)
    {
        if (myAnimator)
        {
            myAnimator.SetBool(parameterName, isOn);
        }
    }
    void SetAnimatorParameter(string parameterName, float val)
    {
        if (myAnimator)
        {
            myAnimator.SetFloat(parameterName, val);
        }
    }
    void SetAnimatorParameter(string parameterName, int val)
    {
        if (myAnimator)
        {
            myAnimator.SetInteger(parameterName, val);
        }
    }
    void SetAnimatorParameter(string parameterName)
    {
        if (myAnimator)
        {
            myAnimator.SetTrigger(parameterName);
        }
    }
    void PlayAnimationDirectly(string animName, float crossfadeSpeed)
    {
        if (myAnimator)
        {
            myAnimator.CrossFade(animName, crossfadeSpeed);
        }
        else if (myAnimation)
        {
            myAnimation.CrossFade(animName, crossfadeSpeed);
        }
    }

    /// <summary>
    /// Enables the agent and sets the destination. If a path exists, the given speeds and State 1
    /// are applied. Otherwise the agent is stopped with Forward 0 and State 0.
    /// </summary>
    void TravelToTargetPos(Vector3 targetPos, float travelSpeed, float angularSpeed)  //of navMeshAgent, not target pos
    {
        ActivateNavMeshAgent(true);
        if (myNavMeshAgent.isActiveAndEnabled)
        {
            myNavMeshAgent.SetDestination(targetPos);

            if (myNavMeshAgent.hasPath)
            {
                myNavMeshAgent.speed = travelSpeed;
                myNavMeshAgent.angularSpeed = angularSpeed;
                SetAnimatorParameter("State", 1);
            }
            else
            {
                myNavMeshAgent.speed = 0;
                SetAnimatorParameter("Forward", 0f);
                SetAnimatorParameter("State", 0);
            }
        }
        else
        {
            Debug.LogError("NaveMeshAgent is !isActiveAndEnabled: " + gameObject.name);
        }
    }

    /// <summary>
    /// The State check makes the body run once per death, so the respawn timer is not restarted
    /// every frame.
    /// </summary>
    void PlayDeadState()
    {
        if (myAnimator.GetInteger("State") != -1)
        {
            timerRespawnDelay = RespawnDelay;
            SetAnimatorParameter("State", -1);
            SetAnimatorParameter("Attack", false);
            if (myNavMeshAgent)
            {
                myNavMeshAgent.enabled = false;
            }
        }
    }
    /// <summary>
    /// Assumes myNavMeshAgent is assigned. Switching off also zeroes speed and Forward and sets
    /// State 0.
    /// </summary>
    void ActivateNavMeshAgent(bool isOn)
    {
        myNavMeshAgent.enabled = isOn;
        if (!isOn)
        {
            myNavMeshAgent.speed = 0;
            SetAnimatorParameter("Forward", 0f);
            SetAnimatorParameter("State", 0);
        }
    }

    /// <summary>
    /// The respawn countdown calls ObjectHandler.FncReset once when it reaches zero. The think
    /// countdown restarts with a new random delay each time and repicks a travel point only if the
    /// target is not in sight.
    /// </summary>
    void CustomTimer()
    {
        if (timerRespawnDelay > 0)
        {
            timerRespawnDelay -= Time.deltaTime;
            if (timerRespawnDelay <= 0)
            {
                timerRespawnDelay = 0;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncReset();
                }
            }
        }

        if (timerThinkDelay > 0)
        {
            timerThinkDelay -= Time.deltaTime;
            if (timerThinkDelay <= 0)
            {
                timerThinkDelay = 0;
                timerThinkDelay = Random.Range(ThinkTimeDelay.x, ThinkTimeDelay.y);
                if (!isTargetInSight)
                {
                    SelectRandomTravelPoint();
                }
            }
        }
    }

    //-----Safe Functions-----
    float GetDistance(Vector3 tgtPos, Vector3 myPos)
    {
        // Height is dropped, so only horizontal distance counts. For example, (3, 10, 4) and (0,
        // 0, 0) give 5.
        Vector3 targetPos = new Vector3(tgtPos.x, 0, tgtPos.z);
        Vector3 myPosTemp = new Vector3(myPos.x, 0, myPos.z);
        return Vector3.Distance(targetPos, myPosTemp);
    }
    bool CheckSpawnLayer(LayerMask mask, int layer)
    {
        // For layer 8 the bit is 1 << 8 = 256, and the result is true only if the mask includes
        // 256.
        return ((mask.value & (1 << layer)) == (1 << layer));
    }
    /// <summary>
    /// Returns true if the tag equals any TargetTags entry. An empty array gives false.
    /// </summary>
    bool CheckTag(string objTag)
    {
        for (int i = 0; i < ClsData.TargetTags.Length; i++)
        {
            if (objTag == ClsData.TargetTags[i])
            {
                return true;
            }
        }
        return false;
    }

    void DebugMessage(string msg)
    {
        if (IsDebug)
        {
            Debug.Log(msg);
        }
    }
}
