// Stand-in for the Invector asset's vCharacterStandalone (a character without the player controller),
// with the game's FncReset; the asset can't be had here. It only counts the resets. Global namespace, as
// the game's callers find it with no using.
using System;
using UnityEngine;

public class vCharacterStandalone : MonoBehaviour
{
    [NonSerialized] public int ResetCount;

    public void FncReset()
    {
        ResetCount++;
    }
}
