/*
 * Counts ObjLifeTime down each frame from every enable, in scaled or unscaled time, and on
 * reaching zero either deactivates or destroys its GameObject.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {

	public enum DestroyMethods {Hide, Destroy};    
	public enum TimerTypes {Scaled, Unscaled};

	float				timerObjLife;

	public DestroyMethods	DestroyMethod;
	public TimerTypes		TimerType;
	public float			ObjLifeTime = 1;

	/// <summary>
	/// Resetting on enable gives a hidden object a full lifetime again when it is re-enabled.
	/// </summary>
	void OnEnable() {
		timerObjLife = ObjLifeTime;     
	}       

	void Update() {
		CustomTimer ();
	}

	void CustomTimer() {
		// A lifetime of zero or less never triggers the hide or destroy.
		if (timerObjLife > 0) {
			if (TimerType == TimerTypes.Scaled) {
				timerObjLife -= Time.deltaTime;
			} else if (TimerType == TimerTypes.Unscaled) {
				timerObjLife -= Time.unscaledDeltaTime;
			}
            
			// Clamping to zero fails the outer check, so the hide or destroy fires only once per
			// countdown.
			if (timerObjLife <= 0) {
				timerObjLife = 0; 

				if (DestroyMethod == DestroyMethods.Hide) {
					gameObject.SetActive (false);
				} else if (DestroyMethod == DestroyMethods.Destroy) {
					Destroy (gameObject);   
				}
			}
		}
	}
}
