/*
 * Drives an enemy each frame. While the mission runs and the enemy is alive, Update advances
 * timers in CustomTimer and dispatches on EnumEnemyType to a behaviour that mixes the Casual or
 * Alert state with route following, wandering, turning, direction smoothing, animation choice and
 * movement. The behaviours share targetPosition: FollowPath, SelectRandomTargetPos or
 * PlayerInSightAction write it, and RotateCharacter and FindDirection read it, so the target must
 * be chosen before turning and moving. animState gates movement, and FncPlayerInSight and
 * FncPlayerOutOfSight switch between Alert and Casual.
 */
using UnityEngine;

public class EnemyAi : MonoBehaviour {

	public enum EnemyTypes {Stationary, Patrol, Hybrid, RandomPatrol};
	public EnemyTypes EnumEnemyType;
	public enum EnemyStates {Casual, Alert};
	public EnemyStates EnumEnemyState;

	public enum EnemyAnimStates {Idle = 0, Walk = 1, Run = 2};
	public EnemyAnimStates EnumEnemyAnimState;

	public enum RouteFollowMethods {Loop, Reverse};
	public RouteFollowMethods EnumRouteFollowMethod;

	Transform mTransform;
	Rigidbody mRigidbody;
	CharacterController mCharacterController;

	Vector3 startPos;
	Quaternion startRot;

	Transform player;

	public Transform Route;
	public int RouteStartingPointId;
	bool isReversePath = false;
	/// <summary>
	/// Kept squared so arrival checks compare squared distances; a MinDistToTargetPoint of 2 gives
	/// 4.
	/// </summary>
	float minDistToTargetPointSqr;
	public float MinDistToTargetPoint = 2f;
	public float WalkSpeed = 50f;
	public float RunSpeed = 100f;
	/// <summary>
	/// Lerp rate for FindDirection. With Slip 10 and a 0.02 s frame, moveDirection closes 20% of
	/// the gap to the target direction.
	/// </summary>
	public float Slip = 10f;
	/// <summary>
	/// StateWalk and StateRun overwrite this with WalkSpeed or RunSpeed. Each Move call scales
	/// moveDirection by it and by Time.deltaTime.
	/// </summary>
	public float ForwardMoveSpeed = 3f;
	public float GravityMult = 1f;
	public string AnimIdle = "Idle";
	public string AnimWalk = "WalkForward";
	public string AnimRun = "RunForward";
	public bool IsAlive = true;
	public float MinDistFromCoverPos = 2f;

	bool isRotatingAllowed = true;

	public GameObject Bullet;
	public Transform BulletSpawner;
	public float LifeTimeBullet = 3f;
	public float BulletSpread = 5f;
	public Vector2 Offset = new Vector2 (0, 0);

	public GameObject EyeSight;
	float eyeSightPosY;
	public AudioClip[] FootstepSound;
	/// <summary>
	/// Counts calls, not seconds: SelectRandomTargetPos lowers it by one per call and resets it to
	/// 100..499 when it draws a new target.
	/// </summary>
	public int Timethink;
	Vector3 moveDirection;
	Vector3 targetPosition;
	/// <summary>
	/// 0 is idle, 1 walk and 2 run; FindDirection keeps the enemy still while it is 0.
	/// </summary>
	int animState;
	public float DistanceToGround = 0.1f;
	float fallvelocity;

	int targetAiPathPointId;
	Vector3 targetAiPathPoint;
	Animator mAnimator;
	Animation mAnimation;

	GameObject[] coverPoints;
	Vector3[] coverPositions;
	public bool DebugMessages = false;
	public bool CanCover = false;
	public bool CanFollow = false;
	public bool CanSearchForPlayer = false;
	bool isInCover = false;
	bool isFollowingPlayer = false;
	bool isSearchingForPlayer = false;

	public bool IsPlayerDetected = false;
	public bool IsPlayerInSight = false;
	float minDistFromCoverPosSqr;

	int randShootAnim = 0;

	HashIds hashIdsScript;
	int ignoreLayers;
	Vector3 closestCoverPosition;
	public GameObject Bullets;


	bool isGrounded = false;

	/// <summary>
	/// Seconds a Hybrid enemy waits at a reached route point; FollowPath sets it and CustomTimer
	/// lowers it.
	/// </summary>
	float timerPathPointDelay;

	/// <summary>
	/// Reruns setup on every enable, so the start pose, route target and cover snapshot are
	/// refreshed. Cached components are kept because StartGetObjects only fills null references.
	/// </summary>
	void OnEnable () {
		Start ();
	}

	void Start () {
		
		StartGetObjects ();

		if (mAnimation) {
			mTransform.GetComponent<Animation> ().PlayQueued (AnimIdle);
		}

		// Only Patrol and Hybrid enemies take RouteStartingPointId, which must be a valid child
		// index of Route.
		if (EnumEnemyType == EnemyAi.EnemyTypes.Patrol || EnumEnemyType == EnemyAi.EnemyTypes.Hybrid) {
			if (Route) {
				targetAiPathPointId = RouteStartingPointId;
				targetAiPathPoint = Route.GetChild (targetAiPathPointId).position;
			}
		}

		minDistToTargetPointSqr = MinDistToTargetPoint * MinDistToTargetPoint;
		minDistFromCoverPosSqr = MinDistFromCoverPos * MinDistFromCoverPos;

		// animState starts at 0, so on a first setup this call changes nothing. After a re-enable
		// from walking or running, it returns the enemy to idle.
		SelectAnimation (0);
		eyeSightPosY = EyeSight.transform.position.y;
	}

	void StartGetObjects () {
		if (mTransform == null) {
			mTransform = transform;
		}

		if (mRigidbody == null) {
			if (GetComponent<Rigidbody> ()) {
				mRigidbody = GetComponent<Rigidbody> ();
			}
		}

		if (mCharacterController == null) {
			if (GetComponent<CharacterController> ()) {
				mCharacterController = GetComponent<CharacterController> ();
			}
		}

		if (mAnimator == null) {
			if (GetComponent<Animator> ()) {
				mAnimator = GetComponent<Animator> ();
			}
		}

		if (mAnimation == null) {
			if (GetComponent<Animation> ()) {
				mAnimation = GetComponent<Animation> ();
			}
		}

		startPos = mTransform.position;
		startRot = mTransform.rotation;

		if (EyeSight == null) {
			EyeSight = GetComponentInChildren<EnemyEyeSight> ().gameObject;
		}

		hashIdsScript = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIds> ();
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		coverPoints = GameObject.FindGameObjectsWithTag ("CoverPoint");
		// Cover positions are copied once here, so a cover point that moves later is still tracked
		// at its old place.
		coverPositions = new Vector3[coverPoints.Length];
		for (int i = 0; i < coverPoints.Length; i++) {
			coverPositions [i] = coverPoints [i].transform.position;
		}
		// closestCoverPosition stays at the zero vector, which PlayerInSightAction reads as not
		// yet found and then looks for the nearest cover point.

		ignoreLayers = ~(1 << LayerMask.NameToLayer ("EnemyEyeSight"));
	}

	void SelectStartingAnimation () {
		switch (EnumEnemyType) {
		case EnemyTypes.Stationary:
			break;
		case EnemyTypes.Patrol:
			break;
		case EnemyTypes.Hybrid:
			break;
		case EnemyTypes.RandomPatrol:
			break;
		}
	}

	/// <summary>
	/// CustomTimer runs before the behaviour, so expired delays take effect in the same frame.
	/// Outside a running mission, each alive enemy is dropped back to Casual.
	/// </summary>
	void Update () {
		if (GenericSingleton<ScManager>.Instance.IsMissionStarted) {
			if (IsAlive) {
				CustomTimer ();

				switch (EnumEnemyType) {
				case EnemyTypes.Stationary:
					StationaryBehaviour ();
					break;
				case EnemyTypes.Patrol:
					PatrolBehaviour ();
					break;
				case EnemyTypes.Hybrid:
					HybridBehaviour ();
					break;
				case EnemyTypes.RandomPatrol:
					RandomPatrol ();
					break;
				}
			}
		} else {
			if (IsAlive) {
				FncPlayerOutOfSight ();
			}
		}
	}

	/// <summary>
	/// GetKey keeps a flag set while the key is down, and GetKeyUp clears it in the release frame.
	/// </summary>
	void DetectBtnPress () {
		if (Input.GetKey (KeyCode.C)) {
			mAnimator.SetBool (hashIdsScript.BoolCrouching, true);
		} else if (Input.GetKeyUp (KeyCode.C)) {
			mAnimator.SetBool (hashIdsScript.BoolCrouching, false);
		}

		if (Input.GetKey (KeyCode.F)) {
			mAnimator.SetTrigger (hashIdsScript.TgrShoot);
		}

		if (Input.GetKey (KeyCode.G)) {
			mAnimator.SetBool (hashIdsScript.BoolShooting, true);
		} else if (Input.GetKeyUp (KeyCode.G)) {
			mAnimator.SetBool (hashIdsScript.BoolShooting, false);
		}

		if (Input.GetKey (KeyCode.R)) {
			mAnimator.SetBool (hashIdsScript.BoolCrouching, false);
			mAnimator.SetBool (hashIdsScript.BoolShooting, false);
		}
	}

	void ZFixedUpdate () {
		if (GenericSingleton<ScManager>.Instance.IsMissionStarted) {
			if (IsAlive) {
				switch (EnumEnemyType) {
				case EnemyTypes.Stationary:
					StationaryBehaviour ();
					break;
				case EnemyTypes.Patrol:
					PatrolBehaviour ();
					break;
				case EnemyTypes.Hybrid:
					HybridBehaviour ();
					break;
				case EnemyTypes.RandomPatrol:
					RandomPatrol ();
					break;
				}
			}
		} else {
			if (IsAlive) {
				FncPlayerOutOfSight ();
			}
		}
	}

	void StationaryBehaviour () {
		if (DebugMessages) {
			print ("StationaryBehaviour().");
		}
		// In Casual, a random target is drawn only to turn toward, and the enemy stays idle. In
		// Alert, it faces the player and runs the shooting cycle.
		if (EnumEnemyState == EnemyStates.Casual) {
			SelectRandomTargetPos ();
			RotateCharacter ();
			SelectAnimation (0);
		} else if (EnumEnemyState == EnemyStates.Alert) {
			targetPosition = player.transform.position;
			RotateCharacter ();
			Shooting ();
		}
	}

	void PatrolBehaviour () {
		if (DebugMessages) {
			print ("PatrolBehaviour().");
		}
		// SelectAnimation runs after FindDirection, so on the first frame after leaving idle
		// animState is still 0 and the enemy does not move; motion starts on the next frame.
		if (EnumEnemyState == EnemyStates.Casual) {
			if (Route) {
				FollowPath ();
				RotateCharacter ();
				FindDirection ();
				SelectAnimation (1);
				Move (moveDirection * ForwardMoveSpeed * Time.deltaTime);
			} else {
				RandomPatrol ();
			}
		} else if (EnumEnemyState == EnemyStates.Alert) {
			// PlayerInSightAction runs after FollowPath, so a cover position can replace the route
			// point as the target.
			FollowPath ();
			PlayerInSightAction ();
			RotateCharacter ();
			FindDirection ();
			SelectAnimation (2);
			Move (moveDirection * ForwardMoveSpeed * Time.deltaTime);
		}
	}

	void HybridBehaviour () {
		if (DebugMessages) {				
			print ("HybridBehaviour().");
		}
		if (EnumEnemyState == EnemyStates.Casual) {
			if (Route) {
				// While the wait set on reaching a route point lasts, the enemy behaves as a
				// stationary one; after it, patrolling resumes.
				if (timerPathPointDelay <= 0) {
					PatrolBehaviour ();
				} else {
					StationaryBehaviour ();
				}
			} else {
				RandomPatrol ();
			}
		} else if (EnumEnemyState == EnemyStates.Alert) {

		}
	}

	void RandomPatrol () {
		if (DebugMessages) {				
			print ("RandomPatrolBehaviour().");
		}
		if (EnumEnemyState == EnemyStates.Casual) {
			// Trace: when Timethink drops from 1 to 0 inside SelectRandomTargetPos, the check
			// below picks a random animation 0..2. The next call draws a new target and restarts
			// the count.
			SelectRandomTargetPos ();
			RotateCharacter ();
			FindDirection ();
			if (Timethink <= 0) {
				SelectAnimation (Random.Range (0, 3));
			}
			Move (moveDirection * ForwardMoveSpeed * Time.deltaTime);
		} else if (EnumEnemyState == EnemyStates.Alert) {

		}
	}


	void ChangeEnemyType (EnemyTypes enemyType) {
		EnumEnemyType = enemyType;
	}

	void ChangeEnemyAnimation () {
	}

	/// <summary>
	/// Loop with 4 points visits 0,1,2,3,0. Reverse goes 1,2,3 and turns at the last index, then
	/// 2,1,0 and turns forward again, so each end is visited once per pass.
	/// </summary>
	void SelectTargetPathPoint () {
		switch (EnumRouteFollowMethod) {
		case RouteFollowMethods.Loop:
			targetAiPathPointId++;

			if (targetAiPathPointId >= Route.childCount) {
				targetAiPathPointId = 0;
			}
			break;
		case RouteFollowMethods.Reverse:
			if (isReversePath) {
				targetAiPathPointId--;

				if (targetAiPathPointId <= 0) {
					targetAiPathPointId = 0;
					isReversePath = false;
				}
			} else {
				targetAiPathPointId++;

				if (targetAiPathPointId >= Route.childCount - 1) {
					targetAiPathPointId = Route.childCount - 1;
					isReversePath = true;
				}
			}

			if (targetAiPathPointId >= Route.childCount) {
				isReversePath = true;
			}
			break;
		}
	}

	void FollowPath () {
		if (Route) {
			// Distance is measured in the XZ plane only, so height differences do not block
			// arrival. With MinDistToTargetPoint 2, an offset of (1.5,0,1) gives 3.25 < 4, and the
			// next point is chosen.
			Vector3 vecMag = new Vector3 (targetAiPathPoint.x, 0, targetAiPathPoint.z) - new Vector3 (mTransform.position.x, 0, mTransform.position.z);

			float vecSqr = vecMag.sqrMagnitude;
			if (vecSqr < minDistToTargetPointSqr) {
				if (EnumEnemyType == EnemyTypes.Hybrid) {
					// Integer Random.Range, so the wait is a whole 3..9 seconds.
					timerPathPointDelay = Random.Range (3, 10);
				}
				SelectTargetPathPoint ();
				targetAiPathPoint = Route.GetChild (targetAiPathPointId).position;
			}

			targetPosition = new Vector3 (targetAiPathPoint.x, 0, targetAiPathPoint.z);
		} else {
			Debug.Log ("Please assign route to this character: " + gameObject.name);
		}
	}
		
	void SelectRandomTargetPos () {
		if (Timethink <= 0) {
			// Integer range: the target lies within -200..199 on x and z around the world origin,
			// not around the enemy.
			targetPosition = new Vector3 (Random.Range (-200, 200), 0, Random.Range (-200, 200));
			Timethink = Random.Range (100, 500);
		} else {
			Timethink--;
		}
	}

	void RotateCharacter () {
		if (isRotatingAllowed) {
			if (mCharacterController) {
				// Gravity is applied only here, so only while isRotatingAllowed is true and a
				// CharacterController exists.
				isGrounded = GroundChecking ();
				if (!isGrounded) {					
					// Falling speed grows by 90 times GravityMult per second while not grounded,
					// and starts again from rest after each landing.
					fallvelocity -= 90.0f * GravityMult * Time.deltaTime;
					moveDirection.y = fallvelocity;
					Move (moveDirection * ForwardMoveSpeed * Time.deltaTime);
				} else {
					fallvelocity = 0;
				}
			}
			// Levelling the target height limits the turn to yaw. The rotation is written through
			// the Rigidbody, eased by 5 times deltaTime per frame.
			targetPosition.y = mTransform.position.y;
			Quaternion rot = Quaternion.LookRotation ((targetPosition - mTransform.position).normalized);
			mRigidbody.rotation = Quaternion.Lerp (mTransform.rotation, rot, Time.deltaTime * 5.0f);
		}
	}
		
	void FindDirection () {
		if (animState > 0) {
			// Every caller runs RotateCharacter first, which has already levelled
			// targetPosition.y.
			Vector3 direction = (targetPosition - mTransform.position).normalized;
			moveDirection = Vector3.Lerp (moveDirection, direction, Time.deltaTime * Slip);
		} else {
			moveDirection = Vector3.zero;
		}
	}

	void SelectAnimation (int animId) {
		// Acts only on a change, so Animator writes and crossfades happen once per transition, not
		// every frame.
		if (animState != animId) {
			animState = animId;
			switch (animState) {
			case 0:
				EnumEnemyAnimState = EnemyAnimStates.Idle;
				break;
			case 1:
				EnumEnemyAnimState = EnemyAnimStates.Walk;
				break;
			case 2:
				EnumEnemyAnimState = EnemyAnimStates.Run;
				break;
			}
			UpdateAnimation ();
		}
	}

	void UpdateAnimation () {
		if (DebugMessages) {
			print ("UpdateAnimation()");
		}
		switch (EnumEnemyAnimState) {
		case EnemyAnimStates.Idle:
			StateIdle ();
			break;
		case EnemyAnimStates.Walk:
			StateWalk ();
			break;
		case EnemyAnimStates.Run:
			StateRun ();
			break;
		}
	}

	void StateIdle () {
		if (DebugMessages) {
			Debug.Log ("StateIdle()");
		}
		// An Animator takes precedence over a legacy Animation; the speed float is 0 for idle, 0.5
		// for walk and 1 for run.
		if (mAnimator) {
			mAnimator.SetFloat (hashIdsScript.FltSpeed, 0f);
		} else if (mAnimation) {
			mAnimation.CrossFade (AnimIdle, 0.3f);
		} else {
			Debug.LogError ("Please assign Animator or Animation component.");
		}
	}

	void StateWalk () {
		if (DebugMessages) {
			Debug.Log ("StateWalk()");
		}
		if (mAnimator) {
			mAnimator.SetFloat (hashIdsScript.FltSpeed, 0.5f);
		} else if (mAnimation) {
			mAnimation.CrossFade (AnimWalk, 0.3f);
		} else {
			Debug.LogError ("Please assign Animator or Animation component.");
		}
		ForwardMoveSpeed = WalkSpeed;
	}

	void StateRun () {
		if (DebugMessages) {
			Debug.Log ("StateRun()");
		}
		if (mAnimator) {
			mAnimator.SetFloat (hashIdsScript.FltSpeed, 1f);
		} else if (mAnimation) {
			mAnimation.CrossFade (AnimRun, 0.3f);
		} else {
			Debug.LogError ("Please assign Animator or Animation component.");
		}
		ForwardMoveSpeed = RunSpeed;
	}

	/// <summary>
	/// The same vector drives both: it is a per-frame displacement for the CharacterController and
	/// the assigned velocity for a Rigidbody.
	/// </summary>
	void Move (Vector3 targetPos) {
		if (mCharacterController) {
			mCharacterController.Move (targetPos);
		}

		if (mRigidbody) {
			mRigidbody.velocity = targetPos;
		}
	}

	float timerChangeShootAnimDelay;

	/// <summary>
	/// Cycle: at 0, a 1..4 second delay starts, and the enemy idles while it runs. When CustomTimer
	/// sees the delay expire, it picks a shooting animation, and the next call starts a new delay.
	/// </summary>
	void Shooting () {
		if (timerChangeShootAnimDelay <= 0) {
			timerChangeShootAnimDelay = Random.Range (1, 5);
		} else {
			SelectAnimation (0);
		}
	}

	void SelectShootingAnim () {
		StopAllAnimations ();

		// Choice 0 crouches and stops RotateCharacter, which also pauses gravity; choice 1 shoots
		// and allows turning again.
		randShootAnim = Random.Range (0, 2);
		switch (randShootAnim) {
		case 0:
			mAnimator.SetBool (hashIdsScript.BoolCrouching, true);
			isRotatingAllowed = false;
			break;
		case 1:
			mAnimator.SetBool (hashIdsScript.BoolShooting, true);
			isRotatingAllowed = true;
			break;
		}
	}

	void StopAllAnimations () {
		mAnimator.SetBool (hashIdsScript.BoolCrouching, false);
		mAnimator.SetBool (hashIdsScript.BoolDead, false);
		mAnimator.SetBool (hashIdsScript.BoolShooting, false);
	}

	void PlayerInSightAction () {
		if (IsPlayerInSight) {
			if (EnumEnemyState != EnemyStates.Alert) {
				EnumEnemyState = EnemyStates.Alert;
			}

			// Without cover points in the scene it acts as an enemy that cannot take cover.
			if (CanCover && coverPositions.Length > 0) {
				// Once the enemy is within MinDistFromCoverPos of its cover, the next call
				// switches its type to Stationary, and that type persists after sight is lost.
				if (isInCover) {					
					EnumEnemyType = EnemyTypes.Stationary;
				} else {
					// The first call only picks the nearest cover; later calls steer toward it.
					if (closestCoverPosition == new Vector3 (0, 0, 0)) {
						LookForCoverPositions ();
					} else {
						targetPosition = closestCoverPosition;

						Vector3 vecMag = targetPosition - mTransform.position;
						float vecSqr = vecMag.sqrMagnitude;

						if (vecSqr < minDistFromCoverPosSqr) {
							isInCover = true;
						}
					}
				}
			} else {
				Vector3 centerPos = mTransform.position + new Vector3 (0, eyeSightPosY, 0);
				Ray ray = new Ray (centerPos, player.position - centerPos);
				RaycastHit hit;

				// The ray starts at the enemy position raised by eyeSightPosY and skips the
				// EnemyEyeSight layer. The enemy becomes Stationary only if the first hit is
				// tagged Player.
				if (Physics.Raycast (ray, out hit, 1000, ignoreLayers)) {
					Debug.DrawRay (centerPos, player.position - centerPos, Color.blue);
					if (hit.collider.CompareTag ("Player")) {
						if (EnumEnemyType != EnemyTypes.Stationary) {
							ChangeEnemyType (EnemyTypes.Stationary);
						}
					}
				}
			}

			if (CanFollow) {
				FollowPlayerTrail ();
			}

			if (CanSearchForPlayer) {
				SearchForPlayer ();
			}
		}
	}

	void LookForCoverPositions () {
		// Needs at least one object tagged CoverPoint, as PlayerInSightAction makes sure.
		closestCoverPosition = coverPositions [0];
		Vector3 vecMagClosest = coverPositions [0] - mTransform.position;
		float vecSqrClosest = vecMagClosest.sqrMagnitude;

		// Ties keep the earlier point: with cover at distances 5, 3 and 3, the second point wins.
		for (int i = 0; i < coverPositions.Length; i++) {
			Vector3 vecMag = coverPositions [i] - mTransform.position;
			float vecSqr = vecMag.sqrMagnitude;

			if (vecSqr < vecSqrClosest) {
				closestCoverPosition = coverPositions [i];
				vecSqrClosest = vecSqr;
			}
		}
	}

	void MoveToCoverPosition () {

	}

	void FollowPlayerTrail () {

	}

	void SearchForPlayer () {

	}

	public void EventShootBullet () {
		if (GenericSingleton<ScManager>.Instance.IsMissionStarted) {
			if (Bullet) {
				// The pool's object for argument 1 is fired, not the Bullet field, which only has
				// to be set. A null result skips the shot.
				GameObject bullet = GenericSingleton<PoolingManager>.Instance.FncGetPooledObject (1);
				if (bullet == null) {
					return;
				}

				bullet.transform.position = BulletSpawner.position;
				bullet.transform.rotation = BulletSpawner.rotation;
				// Each axis gets a random value in ±BulletSpread plus Offset, scaled by 0.001.
				// BulletSpread 5 tilts the unit forward by at most 0.005 per axis.
				bullet.transform.forward = BulletSpawner.transform.forward + new Vector3 (Random.Range (-BulletSpread, BulletSpread) + Offset.x, Random.Range (-BulletSpread, BulletSpread) + Offset.y, Random.Range (-BulletSpread, BulletSpread)) * 0.001f;

				bullet.SetActive (true);
				// Activates the spawner's first child, so BulletSpawner needs at least one child.
				BulletSpawner.GetChild (0).gameObject.SetActive (true);
			} else {
				Debug.LogError ("Please assign bullet to this gameObject: " + gameObject.name);
			}
		}
	}

	public void FncPlayerInSight () {
		if (!IsPlayerInSight) {
			IsPlayerInSight = true;
			EnumEnemyState = EnemyStates.Alert;
		}
	}

	public void FncPlayerOutOfSight () {
		if (IsPlayerInSight) {
			IsPlayerInSight = false;
			EnumEnemyState = EnemyStates.Casual;
		}
	}

	public bool GroundChecking () {
		if (GetComponent<Collider> ()) {
			// Needs a CharacterController as well as a Collider. When the controller reports not
			// grounded, a downward ray of DistanceToGround + 0.1 from the bounds centre, 0.2 units
			// by default, can still count as grounded.
			if (mCharacterController.isGrounded){
				return true;
			} else {
				RaycastHit hit;
				if (Physics.Raycast (GetComponent<Collider> ().bounds.center, -Vector3.up, out hit, DistanceToGround + 0.1f)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Restores the pose captured in StartGetObjects, stops the Rigidbody and returns to Casual.
	/// </summary>
	public void FncResetEnemy () {
		mTransform.position = startPos;
		mTransform.rotation = startRot;
		

		mRigidbody.velocity = new Vector3 (0, 0, 0);
		mRigidbody.angularVelocity = new Vector3 (0, 0, 0);
		FncPlayerOutOfSight ();
	}

	void CustomTimer () {
		// Both timers are clamped at 0; the shooting delay calls SelectShootingAnim once, in the
		// frame it expires.
		if (timerPathPointDelay > 0) {
			timerPathPointDelay -= Time.deltaTime;
			if (timerPathPointDelay <= 0) {
				timerPathPointDelay = 0;
			}
		}

		//change animation delay
		if (timerChangeShootAnimDelay > 0) {
			timerChangeShootAnimDelay -= Time.deltaTime;
			if (timerChangeShootAnimDelay <= 0) {
				timerChangeShootAnimDelay = 0;

				SelectShootingAnim ();
			}
		}
	}
}
