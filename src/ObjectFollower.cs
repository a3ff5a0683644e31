/*
 * Keeps an object at Height above and DistanceFromTarget behind a target, which defaults to the
 * player, and can orbit it. It turns this object, or ParentTransform if one is set, to face the
 * target while the target is within TargetFollowRange.
 */
using UnityEngine;

public class ObjectFollower : MonoBehaviour {

	Transform myTransform;

    [Tooltip("If ParentTransform is given then this transform won't follow the target.")]
    public Transform	ParentTransform;
    public Transform Target;
    public bool			IsFollowTarget;   
	public bool			IsRotateAroundTarget;

	bool				isObjPositioned;

	[Tooltip("Follow target at certain height just like camera")]
	public float		Height			= 3.0f;
	[Tooltip("Follow the target while keeping the specific distance.")]
	public float		DistanceFromTarget  = 3.0f;
	[Tooltip("If target is in the given range then follow target. 0 means maximum range.")]
	public float		TargetFollowRange = 20;
	public float		RotateSpeed			= 20.0f;

    void Awake() {
        myTransform = transform;
	}

	/// <summary>
	/// ScManager.Instance must exist by Start unless Target is assigned in the Inspector.
	/// </summary>
	void Start () {
		if (!Target) {
			Target = ScManager.Instance.Player;
		}
	}

	void Update () {
		UpdateBody ();
	}

    void UpdateBody() {
		if (Target) {
			if (IsFollowTarget) {
				// The offset uses world axes, so with the defaults a target at (5,0,5) puts this
				// object at (5,3,2) whichever way the target faces.
				myTransform.position = Target.position + new Vector3 (0, Height, -DistanceFromTarget);
			}

			if (IsRotateAroundTarget) {
				// The first orbit frame only places the object at the offset; later frames rotate
				// it around the target's vertical axis at RotateSpeed degrees per second.
				if (isObjPositioned) {
					myTransform.RotateAround (Target.position, Vector3.up, RotateSpeed * Time.deltaTime);
				} else {
					isObjPositioned = true;
					myTransform.position = Target.position + new Vector3 (0, Height, -DistanceFromTarget);
				}
			}
                
			// With a range of 20, a target 25 units away is not faced; a range of zero or less
			// faces it at any distance.
			if (TargetFollowRange > 0) {
				float distance = Vector3.Distance (Target.position, myTransform.position);

				if (distance < TargetFollowRange) {
					LookAtTarget (Target);
				}
			} else {                
                LookAtTarget(Target);
            }
        }
    }

	void LookAtTarget(Transform target) {
		if (ParentTransform) {
			ParentTransform.LookAt (target);
		} else {
			myTransform.LookAt (target);
		}
	}
}
