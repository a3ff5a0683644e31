using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour {

	
	// The target we are following
	public Transform Target;
	// The distance in the x-z plane to the target
	public float Distance = 10.0f;
	// the height we want the camera to be above the target
	public float Height = 5.0f;
	public float TargetHeightRatio = 0.5f;
	public float HeightDamping = 2.0f;
	public float RotationDamping = 3.0f;
	
	public bool FollowVelocity = true;
	public float VelocityDamping = 5.0f;
	
	private float wantedRotationAngle;
	Transform mTransform;
	
	[HideInInspector]
	public bool reset = true;
	Vector3 lastPos = Vector3.zero;
	Vector3 currentVelocity = Vector3.zero;
	
	void Awake () {	
        mTransform = transform;
    }
    

    void FixedUpdate () {
		// Early out if we don't have a target
		if (!Target) return;

		// Seeding lastPos from the target means the first velocity is zero rather than a jump from
		// the origin.
		if (reset) {
			lastPos = Target.position;
			wantedRotationAngle = Target.eulerAngles.y;
			currentVelocity = Target.forward * 2;
			reset = false;
		}

		// Velocity is displacement over the step, flattened to the ground plane. In FixedUpdate,
		// deltaTime is the fixed step.
		Vector3 velocity = (Target.position - lastPos) / Time.deltaTime;
		velocity.y = 0;

		// Below 1 unit per second the heading is left alone, which keeps jitter from spinning the
		// camera.
		if (velocity.magnitude > 1) {
			currentVelocity = Vector3.Lerp(currentVelocity, velocity , VelocityDamping * Time.deltaTime);
			wantedRotationAngle = Mathf.Atan2(currentVelocity.x, currentVelocity.z) * Mathf.Rad2Deg;
		}
		lastPos = Target.position;
		
		// Calculate the current rotation angles

		if (!FollowVelocity) {
			wantedRotationAngle = Target.transform.eulerAngles.y;
		}

		// For example, a target at y 2 with Height 5 gives a wanted height of 7. With
		// HeightDamping 2 and a step of 0.02 s, each step closes 4% of the gap.
		float wantedHeight = Target.position.y + Height;
		
        float currentRotationAngle = mTransform.eulerAngles.y;
        float currentHeight = mTransform.position.y;
		
		// Damp the rotation 
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, RotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping * Time.deltaTime);
		

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target

        mTransform.position = Target.position;
        
        // This puts the camera Distance units behind along the damped yaw, so yaw 0 and Distance
        // 10 put it 10 units toward -z from the target.
        mTransform.position -= currentRotation * Vector3.forward * Distance;
        
        // The height is replaced after the offset so only the damped height applies.
        mTransform.position = new Vector3( mTransform.position.x, currentHeight, mTransform.position.z );


        mTransform.LookAt(Target);
        
        //Offset the Lookat based on the center of mass
        if(Target.GetComponent<Rigidbody>())
        {
	        // Dividing by local scale cancels the scaling that TransformPoint applies again. For
	        // example, scale 2 turns a center of (0,1,0) into (0,0.5,0) before the transform.
	        Vector3 targetPosition = Vector3.Scale(Target.GetComponent<Rigidbody>().centerOfMass, new Vector3(1.0f/Target.transform.localScale.x, 1.0f/Target.transform.localScale.y, 1.0f/Target.transform.localScale.z));
	        targetPosition = Target.transform.TransformPoint(targetPosition);
	        // Always look at the target
	        mTransform.LookAt (targetPosition + Vector3.up * Height * TargetHeightRatio);
       
        }
        else
        {
        	//Always look at the target based on height
        	mTransform.LookAt (Target.position + Vector3.up * Height * TargetHeightRatio);
        }
	}
}
