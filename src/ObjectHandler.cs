/*
 * Tracks a scene object's start pose and linked components so it can be killed and later restored.
 * FncDead reports a kill to ScManager when the object's type is among the selected targets, hides
 * its map marker and runs the death actions. FncReset puts the pose back, resets any attached
 * controller or animal AI, revives the damage handler, reactivates the death objects and refreshes
 * the marker. Attack calls toggle the animation objects, and a countdown started by
 * FncAttackLength hides them again from Update.
 */
using UnityEngine;
using Invector.CharacterController;

public class ObjectHandler : MonoBehaviour {
    private Transform myTransform;
    private Vector3 myStartPos;
    private Quaternion myStartRot;
    public Transform COM;
    public bool IsAlive = true;
    public ClassObjectTypes ClsObjectType;
    [System.Serializable]
    public class ClassDeath {
        public GameObject[] GosToHide;
        public GameObject[] GosToDestroy;
    }
    public ClassDeath ActionsOnDeath;
    [System.Serializable]
    public class ClassAnimation {
        public GameObject[] GosToHide;
        public GameObject[] GosToDestroy;
    }
    public ClassAnimation ActionsOnAnimation;
    private DamageHandler damageHandlerScript;
    private MapMarker mapMarkerScript;
    private vThirdPersonController cc;
    private AnimalAi animalAiScript;

    public float SmallSize = 0.1f;
    public float NormalSize = 1.0f;
    public float LargeSize = 5.0f;

    private float timerAttackLength = 0;

    /// <summary>
    /// Captures the pose in Awake, before anything moves the object, so FncReset can return to it;
    /// components are cached here and looked up again in Start if still missing.
    /// </summary>
    private void Awake() {
        myTransform = transform;
        myStartPos = myTransform.position;
        myStartRot = myTransform.rotation;

        if (!damageHandlerScript) {
            damageHandlerScript = GetComponent<DamageHandler>();
        }
        if (!mapMarkerScript) {
            mapMarkerScript = GetComponent<MapMarker>();
        }
        if (GetComponent<vThirdPersonController>()) {
            cc = GetComponent<vThirdPersonController>();
        }
        if (GetComponent<AnimalAi>()) {
            animalAiScript = GetComponent<AnimalAi>();
        }
    }

    private void Start() {
        // If the position recorded in Awake is exactly the origin, it is read again in Start,
        // after other scripts' Awake may have placed the object.
        if (myStartPos == new Vector3(0, 0, 0)) {
            myStartPos = myTransform.position;
        }
        if (myStartRot == new Quaternion(0, 0, 0, 0)) {
            myStartRot = myTransform.rotation;
        }
        if (!damageHandlerScript) {
            damageHandlerScript = GetComponent<DamageHandler>();
        }
        if (!mapMarkerScript) {
            mapMarkerScript = GetComponent<MapMarker>();
        }
    }

    private void Update() {
        CustomTimer();
    }

    private void AntmanSizeChange() {
        if (Input.GetKeyDown(KeyCode.Alpha0)) {
            Camera.main.GetComponent<v3rdPersonCamera>().FncPlayerChangedSize(0);
            transform.localScale = new Vector3(NormalSize, NormalSize, NormalSize);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            Camera.main.GetComponent<v3rdPersonCamera>().FncPlayerChangedSize(1);
            transform.localScale = new Vector3(SmallSize, SmallSize, SmallSize);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            Camera.main.GetComponent<v3rdPersonCamera>().FncPlayerChangedSize(2);
            transform.localScale = new Vector3(LargeSize, LargeSize, LargeSize);
        }
    }

    public void FncDead() {
        // Counts once per matching entry, so a type listed twice in the selected targets reports
        // two kills.
        for (int a = 0; a < ScManager.Instance.ClsSelectedTargetTypes.Length; a++) {
            if (ClsObjectType.EnumObjectType == ScManager.Instance.ClsSelectedTargetTypes[a].EnumObjectType) {
                ScManager.Instance.FncEnemyKilled(1);
            }
        }
        if (mapMarkerScript) {
            mapMarkerScript.FncShowMarker(false);
        }
        // Passing false hides the death objects and destroys the destroy list; destroyed objects
        // are not brought back by FncReset.
        FncHideDestroyObjsAtDeath(false);
    }

    public void FncReset() {
        Debug.Log("ObjectHandler.FncReset()");
        myTransform.position = myStartPos;
        myTransform.rotation = myStartRot;
        IsAlive = true;
        if (cc) {
            cc.FncPlayerTpcReset();
        }
        if (animalAiScript) {
            for (int a = 0; a < ScManager.Instance.ClsSelectedTargetTypes.Length; a++) {
                if (ClsObjectType.EnumObjectType == ScManager.Instance.ClsSelectedTargetTypes[a].EnumObjectType) {
                    // Re-enables the MapMarker component for target types so the marker can be
                    // shown again after a reset.
                    GetComponent<MapMarker>().enabled = true;
                }
            }
            animalAiScript.FncResetAnimalAi();
        }
        if (damageHandlerScript) {
            damageHandlerScript.FncRevive();
        }
        FncHideDestroyObjsAtDeath(true);
        ShowMiniMapIcon();
    }

    /// <summary>
    /// True reactivates GosToHide and leaves GosToDestroy untouched; false deactivates GosToHide
    /// and destroys every entry in GosToDestroy.
    /// </summary>
    public void FncHideDestroyObjsAtDeath(bool isOn) {
        for (int a = 0; a < ActionsOnDeath.GosToHide.Length; a++) {
            ActionsOnDeath.GosToHide[a].SetActive(isOn);
        }
        if (isOn) {
        } else {
            for (int a = 0; a < ActionsOnDeath.GosToDestroy.Length; a++) {
                Destroy(ActionsOnDeath.GosToDestroy[a]);
            }
        }
    }

    public void FncHideDestroyObjsAtAnimation(bool isOn) {
        // Does nothing until ScManager reports the mission started, so attack events before then
        // leave the objects unchanged.
        if (ScManager.Instance.IsMissionStarted) {
            for (int a = 0; a < ActionsOnAnimation.GosToHide.Length; a++) {
                ActionsOnAnimation.GosToHide[a].SetActive(isOn);
            }
            if (isOn) {
            } else {
                for (int a = 0; a < ActionsOnAnimation.GosToDestroy.Length; a++) {
                    Destroy(ActionsOnAnimation.GosToDestroy[a]);
                }
            }
        }
    }

    /// <summary>
    /// Any positive id shows the animation objects; zero or a negative id hides them and destroys
    /// the destroy list.
    /// </summary>
    public void FncAttack(int isOnId) {
        if (isOnId > 0) {
            FncHideDestroyObjsAtAnimation(true);
        } else {
            FncHideDestroyObjsAtAnimation(false);
        }
    }

    /// <summary>
    /// Shows the objects now and starts a countdown; for example 1.5 keeps them visible about 1.5
    /// seconds before CustomTimer passes false. A new call restarts the countdown.
    /// </summary>
    public void FncAttackLength(float attackLength) {
        FncHideDestroyObjsAtAnimation(true);
        timerAttackLength = attackLength;
    }

    private void ShowMiniMapIcon() {
        if (mapMarkerScript) {
            // Hides first, then shows if any selected target type matches, so the marker ends up
            // visible only for target types.
            mapMarkerScript.FncShowMarker(false);
            for (int a = 0; a < ScManager.Instance.ClsSelectedTargetTypes.Length; a++) {
                if (ClsObjectType.EnumObjectType == ScManager.Instance.ClsSelectedTargetTypes[a].EnumObjectType) {
                    mapMarkerScript.FncShowMarker(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the timer is positive; clamping to zero keeps the hide from firing again on
    /// later frames.
    /// </summary>
    private void CustomTimer() {
        if (timerAttackLength > 0) {
            timerAttackLength -= Time.deltaTime;
            if (timerAttackLength <= 0) {
                timerAttackLength = 0;
                FncHideDestroyObjsAtAnimation(false);
            }
        }
    }
}
