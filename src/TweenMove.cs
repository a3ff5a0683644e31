/*
 * Component whose only method, Start, is empty, so it has no effect.
 */
using UnityEngine;

public class TweenMove : MonoBehaviour
{
	void Start()
	{
	}
}
