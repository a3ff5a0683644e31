/*
 * Extends the third-person controller with four public inspector fields and adds no behavior.
 */
using Invector.CharacterController;

using UnityEngine.UI;
using UnityEngine;

public class AdInvectorTpc : Invector.CharacterController.vThirdPersonController
{
	public bool B_____;

	public string sentinel;

	public string Hello_____;

	public bool A_____;
}
