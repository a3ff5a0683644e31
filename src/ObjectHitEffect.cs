using UnityEngine;

/// <summary>
/// A tree's hit effect: DamageHandler keeps it disabled and enables it when the tree dies.
/// </summary>
public class ObjectHitEffect : MonoBehaviour
{
}
