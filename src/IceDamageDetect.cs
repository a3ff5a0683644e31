/*
 * Passes damage from a hit part to an ICECreatureController, found on the hierarchy root unless
 * one is assigned.
 */
using UnityEngine;
using ICE.Creatures;

public class IceDamageDetect : MonoBehaviour {

	public ICECreatureController IceCreatureControllerScript;

	void Awake()
	{
		if (!IceCreatureControllerScript) {
			IceCreatureControllerScript = transform.root.GetComponent<ICECreatureController>();
		}
	}

	public void FncApplyDamage(float damage) {
		print ("Hurt");
		IceCreatureControllerScript.FncApplyDamage (damage);
	}
}
