/*
 * Serializable defaults for a follow camera's distance, height, view ratio and damping, plus an
 * optional velocity-following mode.
 */
using UnityEngine;

using System;

[Serializable]
public class CameraSmoothFollowSettings
{
	public float distance = 10.0f;
	public float height = 5.0f;
	public float viewHeightRatio = 0.5f;
	
	[Space(5)]
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	[Space(5)]
	public bool followVelocity = true;
	public float velocityDamping = 5.0f;
}
