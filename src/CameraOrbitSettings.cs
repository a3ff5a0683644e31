/*
 * Serializable tuning values for an orbiting camera, covering speeds, default vertical angle
 * limits of -20 to 80, distance bounds of 5 to 50, and damping.
 */
using UnityEngine;

using System;

[Serializable]
public class CameraOrbitSettings
{
	public float distance = 10.0f;
	
	[Space(5)]
	public float horizontalSpeed = 5.0f;
	public float verticalSpeed = 2.5f;
	public float distanceSpeed = 10.0f;
	
	[Space(5)]
	public float minVerticalAngle = -20.0f;
	public float maxVerticalAngle = 80.0f;
	
	public float minDistance = 5.0f;
	public float maxDistance = 50.0f;
	
	[Space(5)]
	public float orbitDamping = 4.0f;
	public float distanceDamping = 4.0f;
}
