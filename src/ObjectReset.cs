/*
 * Records the object's position and rotation in Start so that FncReset can snap it back to them
 * later.
 */
using UnityEngine;

public class ObjectReset : MonoBehaviour {

	Transform myTransform;
	Vector3 myStartPos;
	Quaternion myStartRot;

	void Awake() {
		myTransform = transform;
	}

	void Start() {
		myStartPos = myTransform.position;
		myStartRot = myTransform.rotation;
	}
	
	/// <summary>
	/// Called before Start, this applies the default values rather than a recorded pose.
	/// </summary>
	public void FncReset() {
		myTransform.position = myStartPos;
		myTransform.rotation = myStartRot;
	}
}
