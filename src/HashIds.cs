/*
 * Converts Animator state paths and parameter names into integer hashes once in Awake, so other
 * components can read these public fields instead of hashing strings each time they drive an
 * Animator. Every field stays zero until Awake has run, so readers must not use them earlier.
 */
using UnityEngine;

public class HashIds : MonoBehaviour {

	public int StateDying;
	public int SateLocomotion;
	public int StateShout;
	public int StateIdle;
	public int StateWalk;
	public int StateRun;

	public int BoolDead;
	public int BoolSneaking;
	public int BoolShouting;
	public int BoolPlayerInSight;
	public int BoolOpen;
	public int BoolShooting;
	public int BoolCrouching;

	public int FltSpeed;
	public int FltShot;
	public int FltAimWeight;
	public int FltAngularSpeed;
    public int TgrShoot;
	
	void Awake () {
		// State hashes are built from full paths of the form layer.state, so each one only matches
		// a state on the layer named in its string.
		StateDying = Animator.StringToHash("Base Layer.Dying");
		SateLocomotion = Animator.StringToHash("Base Layer.Locomotioin");
		StateShout = Animator.StringToHash("Shouting.Shout");
		StateIdle = Animator.StringToHash("Base Layer.Idle");
		StateWalk = Animator.StringToHash("Base Layer.Walk");
		StateRun = Animator.StringToHash("Base Layer.Run");
		
		// Parameter hashes use the bare parameter name with no layer prefix, which is the form
		// SetBool, SetFloat and SetTrigger take.
		BoolDead = Animator.StringToHash("Dead");
		BoolSneaking = Animator.StringToHash("Sneaking");
		BoolShouting = Animator.StringToHash("Shouting");
		BoolPlayerInSight = Animator.StringToHash("PlayerInSight");
		BoolOpen = Animator.StringToHash("Open");
		BoolShooting = Animator.StringToHash("Shooting");
        BoolCrouching = Animator.StringToHash("Crouching");
		
		FltSpeed = Animator.StringToHash("Speed");
		FltShot = Animator.StringToHash("Shot");
		FltAimWeight = Animator.StringToHash("AimWeight");
		FltAngularSpeed = Animator.StringToHash("AngularSpeed");
        TgrShoot = Animator.StringToHash("Shoot");
    }
}
