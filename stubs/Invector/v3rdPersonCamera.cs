// Stand-in for the Invector asset's v3rdPersonCamera, with the game's FncPlayerChangedSize; the asset
// can't be had here. It only keeps the last size id it was given (0 normal, 1 small, 2 giant in the
// game's use). Global namespace, as Invector's camera.
using System;
using UnityEngine;

public class v3rdPersonCamera : MonoBehaviour
{
    [NonSerialized] public int PlayerSizeId;

    public void FncPlayerChangedSize(int sizeId)
    {
        PlayerSizeId = sizeId;
    }
}
