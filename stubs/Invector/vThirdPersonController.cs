// Stand-in for the Invector Third Person Controller asset's vThirdPersonController (the asset can't be
// had here), with the game's own additions to it. Nothing moves: each call only records what it was
// asked, in public fields the tests and the example can read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        // Camera look input, written each frame by the game's touch pad.
        [NonSerialized] public float MouseX;
        [NonSerialized] public float MouseY;

        [NonSerialized] public bool isStrafing;

        // Every id given to FncAction, in order (1: to running, 2: to walking, in the game's use).
        [NonSerialized] public List<int> Actions = new List<int>();

        [NonSerialized] public int ResetGiantAnimsCount;
        [NonSerialized] public int PlayerTpcResetCount;

        // Switches strafe movement on or off.
        public virtual void Strafe()
        {
            isStrafing = !isStrafing;
        }

        public void FncAction(int actionId)
        {
            Actions.Add(actionId);
        }

        public void FncResetGiantAnims()
        {
            ResetGiantAnimsCount++;
        }

        public void FncPlayerTpcReset()
        {
            PlayerTpcResetCount++;
        }
    }
}
