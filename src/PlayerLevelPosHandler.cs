/*
 * Per-level player settings: a default weapon id plus horizontal and vertical limits.
 */
using UnityEngine;

public class PlayerLevelPosHandler : MonoBehaviour {
    public int PlayerDefaultWeaponId;
    public Vector2 HorizontalLimits = new Vector2(-30, 30);
    public Vector2 VerticalLimits = new Vector2(-60, 60);
}
