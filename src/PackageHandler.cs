/*
 * Pickup package that remembers its starting pose and Rigidbody. FncCollected marks it carried and
 * hides its shield; hitting Ground while collected drops it and shows the shield again. Hitting a
 * DropPoint deactivates it, and OnDisable then returns it to its start pose with all motion
 * cleared.
 */
using UnityEngine;

public class PackageHandler : MonoBehaviour {
    private Transform myTransform;
    private Vector3 myStartPos;
    private Quaternion myStartRot;
    private Rigidbody myRigidbody;
    public bool IsCollected;
    public GameObject Shield;
    private VehicleHandler vehicleHandlerScript;

    private void Awake() {
        myTransform = transform;
        myStartPos = myTransform.position;
        myStartRot = myTransform.rotation;
        myRigidbody = GetComponent<Rigidbody>();
    }

    private void Start() {
        // Requires ScManager's Player to exist and carry a VehicleHandler by the time Start runs.
        vehicleHandlerScript = ScManager.Instance.Player.GetComponent<VehicleHandler>();
    }

    private void OnCollisionEnter(Collision other) {
        // A ground hit only counts as a drop while the package is marked collected.
        if (other.transform.CompareTag("Ground") && IsCollected) {
            ItemDropped();
        }
        if (other.transform.CompareTag("DropPoint")) {
            this.gameObject.SetActive(false);
        }
    }

    private void OnDisable() {
        FncReset();
    }

    private void ItemDropped() {
        IsCollected = false;
        Shield.SetActive(true);
    }

    public void FncCollected() {
        IsCollected = true;
        Shield.SetActive(false);
    }

    public void FncReset() {
        myTransform.position = myStartPos;
        myTransform.rotation = myStartRot;
        // clear all forces
        myRigidbody.velocity = new Vector3(0, 0, 0);
        myRigidbody.angularVelocity = new Vector3(0, 0, 0);
    }
}
