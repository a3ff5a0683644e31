/*
 * Switches sets of objects on and off at the lifecycle point chosen in EnumEnableDisablePoint: it
 * activates every object in ShowGos and deactivates every object in HideGos. Each lifecycle hook
 * compares its own point with the chosen one and calls TakeAction. TakeAction either switches the
 * objects at once or schedules the switch through a MEC coroutine after TimeActionDelay seconds.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableDisableGos : MonoBehaviour {

    public EnumEnableDisablePoints EnumEnableDisablePoint;
    public ClassEnableDisableGos ClsEnableDisableGos;
    public float TimeActionDelay;

    float timerTest;

    private void Awake() {
        if (EnumEnableDisablePoint == EnumEnableDisablePoints.Awake) {
            TakeAction ();
        }
    }

    /// <summary>
    /// OnEnable can fire many times, so when this point is chosen the switch repeats on every
    /// enable.
    /// </summary>
    void OnEnable() {
        if (EnumEnableDisablePoint == EnumEnableDisablePoints.OnEnable) {
            TakeAction ();
        }
    }

    void Start() {
        if (EnumEnableDisablePoint == EnumEnableDisablePoints.Start) {
            TakeAction ();
        }
    }

    void OnDisable() {
        if (EnumEnableDisablePoint == EnumEnableDisablePoints.OnDisable) {
            TakeAction ();
        }
    }

    void TakeAction() {
        // A delay of zero or less switches the objects within this call; any positive value defers
        // it, so 0.5 waits half a second.
        if (TimeActionDelay > 0) {
            Timing.RunCoroutine (DelayedAction ());
        } else {
            HandleGos ();
        }
    }

    /// <summary>
    /// Shows are applied before hides, so an object listed in both arrays ends up inactive.
    /// </summary>
    void HandleGos() {
        for (int i = 0; i < ClsEnableDisableGos.ShowGos.Length; i++) {
            ClsEnableDisableGos.ShowGos [i].SetActive (true);
        }           

        for (int i = 0; i < ClsEnableDisableGos.HideGos.Length; i++) {
            ClsEnableDisableGos.HideGos [i].SetActive (false);
        }
    }

    IEnumerator<float> DelayedAction() {
        yield return Timing.WaitForSeconds (TimeActionDelay);
        HandleGos ();
    }

    void CustomTimer() {
        if (timerTest > 0) {
            timerTest -= Time.deltaTime;

            if (timerTest <= 0) {
                timerTest = 0;
            }
        }
    }
}

/// <summary>
/// Serializable so the two arrays can be edited as one group in the Inspector.
/// </summary>
[System.Serializable]
public class ClassEnableDisableGos
{
    public GameObject[] ShowGos;
    public GameObject[] HideGos;
}
