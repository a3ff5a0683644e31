/*
 * Stretches a LineRenderer beam to whatever a forward raycast hits, or to MaxDistance when nothing
 * is hit. In test mode the ray is cast from the main camera instead, and the beam turns toward the
 * hit point while it faces close enough to the camera's direction.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour {

    Transform mTransform;
	LineRenderer  mLineRenderer;

	public bool IsTestLaser;
	public float MaxDistance = 500;
	public float MinDirectionDif = 1;
	public Vector3 LaserOffset = new Vector3(0, 0, 0);

	Quaternion startRot;
	GameObject goMainCamera; 

	void Awake() {        
		mTransform = transform;

		mLineRenderer = GetComponent<LineRenderer> ();    

		startRot = mTransform.rotation;
	}

	void Start() {        
		goMainCamera = ScManager.Instance.GoMainCamera;

		mTransform = transform;
    }

    void Update() {
		if (IsTestLaser) {
			TestLaser ();
		} else {
			UpdateLaserBeamLength ();
		}
    }

	void UpdateLaserBeamLength() {
		RaycastHit hit;

		if (Physics.Raycast (mTransform.position, mTransform.forward, out hit)) {
			// Only the z of point 1 follows the hit, so a hit at 12 with LaserOffset (0,0,0.5)
			// gives an end of (0,0,12.5).
			Vector3 endLaserLength = new Vector3 (LaserOffset.x, LaserOffset.y, LaserOffset.z + hit.distance);

			if (hit.collider) {    
				mLineRenderer.SetPosition (1, endLaserLength);
			}
		} else {
			mLineRenderer.SetPosition (1, new Vector3 (0, 0, MaxDistance));
		}
	}

    void TestLaser() {
        RaycastHit hit;

		if (Physics.Raycast (goMainCamera.transform.position, goMainCamera.transform.forward, out hit)) {
			
			if (hit.collider) {    
				mLineRenderer.SetPosition (1, new Vector3 (0, 0, hit.distance));
              
				// Both forwards are unit vectors, so the dot is 1 when they match; with
				// MinDirectionDif at 1 the beam only turns when exactly aligned, and lower values
				// widen the cone.
				float dot = Vector3.Dot (mTransform.forward, goMainCamera.transform.forward);
				bool pointingTowards = dot >= MinDirectionDif;

				if (pointingTowards) {
					mTransform.LookAt (hit.point);
				}   
			}         
		} else {
			// With no hit the beam goes back to the rotation it had in Awake.
			mTransform.rotation = startRot;
			mLineRenderer.SetPosition(1, new Vector3(0, 0, MaxDistance));
		}
    }
}
