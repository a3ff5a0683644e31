/*
 * Empty component used to mark a vehicle object for lookups.
 */
using UnityEngine;

public class VehicleHandler : MonoBehaviour {
}
