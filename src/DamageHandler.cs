/*
 * Keeps an object's health and handles its death. FncApplyDamage subtracts damage, plays a random
 * hurt clip and reports player damage to UiManager; the first time health reaches zero it sets
 * IsDead and calls Die. Die either hides the object and drops a RagdollDummy copy onto the ground
 * below, or turns the object's own rigidbody dynamic and knocks it away from the attacker with
 * shifted colliders. Collider centers are cached in Awake so EnableDisableColliders can switch
 * between normal and dead layouts, and FncRevive restores health and the normal layout.
 */
using UnityEngine;

public class DamageHandler : MonoBehaviour {
    Transform myTransform;

    private Rigidbody myRigidbody;
    private AudioSource myAudioSource;

    public float TotalHealth = 100;
    public float CurrentHealth = 100;
    public bool IsDead;

    public GameObject RagdollDummy;
    public float DestroyDelay = 3;

    public AudioClip[] HurtSounds;
    public AudioClip[] DeathSounds;
    public bool AudioSourcePlayOnAwake = true;

    private BoxCollider[] myBoxColliders;
    public Vector3 DeadBoxColliderOffset = new Vector3(0, 0, 0);
    private Vector3[] boxCollidersCenter;

    private CapsuleCollider[] myCapsuleColliders;
    public Vector3 DeadCapsuleColliderOffset = new Vector3(0, -0.5f, 0);
    private Vector3[] capsuleCollidersCenter;

    private ObjectHandler objectHandlerScript;
    private ObjectHitEffect objectHitEffectScript;
    private MapMarker mapMarkerScript;

    private void Awake()
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody>();

        // An AudioSource is added when missing, so later PlayOneShot and Play calls have a source.
        if(!GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
        myAudioSource = GetComponent<AudioSource>();
        myAudioSource.playOnAwake = AudioSourcePlayOnAwake;

        myBoxColliders = GetComponentsInChildren<BoxCollider>();
        myCapsuleColliders = GetComponentsInChildren<CapsuleCollider>();

        // Centers are stored by index in arrays parallel to the collider arrays, so entry i always
        // belongs to collider i.
        boxCollidersCenter = new Vector3[myBoxColliders.Length];
        for(int i=0;i<myBoxColliders.Length;i++)
        {
            boxCollidersCenter[i] = myBoxColliders[i].center;
        }

        capsuleCollidersCenter = new Vector3[myCapsuleColliders.Length];
        for (int i = 0; i < myCapsuleColliders.Length; i++)
        {
            capsuleCollidersCenter[i] = myCapsuleColliders[i].center;
        }

        // Only objects tagged Tree look up an ObjectHitEffect in their children; it stays off
        // until Die turns it on.
        if (myTransform.tag == "Tree" && !objectHitEffectScript)
        {
            objectHitEffectScript = GetComponentInChildren<ObjectHitEffect>();
            
        }

        if(objectHitEffectScript)
        {
            objectHitEffectScript.enabled = false;
        }

        if(GetComponent<ObjectHandler>())
        {
            objectHandlerScript = GetComponent<ObjectHandler>();
        }

        //mapmarker ref getcomponent
        mapMarkerScript = GetComponent<MapMarker>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Box colliders on, capsules off, centers as authored.
        EnableDisableColliders(true, false, true);
    }

    private void OnEnable()
    {
        // Health refills on each enable; IsDead is cleared only by FncRevive.
        CurrentHealth = TotalHealth;
        if(myRigidbody)
        {
            myRigidbody.isKinematic = true;
        }
    }

    public void FncApplyDamage(float damage, Transform attacker, Vector3 hitPoint, float hitForce)
    {
        if (!IsDead)
        {
            // With 100 health, two hits of 50 leave 50 and then 0, which kills; a hit of 120 drops
            // health to -20, which is clamped to 0 below. Calls after death are ignored.
            CurrentHealth -= damage;
            if (HurtSounds.Length > 0)
            {
                int rand = Random.Range(0, HurtSounds.Length);
                myAudioSource.PlayOneShot(HurtSounds[rand]);
            }

            if(gameObject.CompareTag("Player"))
            {
                // The UI receives the damage amount, not the remaining health.
                GenericSingleton<UiManager>.Instance.FncUpdatePlayerHealth(damage);
            }

            if (CurrentHealth <= 0)
            {
                CurrentHealth = 0;
                IsDead = true;
                Die(attacker, hitPoint, hitForce);
            }
        }
    }

    void Die(Transform attacker, Vector3 hitPoint, float hitForce)
    {
        if(RagdollDummy)
        {
            gameObject.SetActive(false);

            GameObject goRagdoll = Instantiate(RagdollDummy);
            RaycastHit hit;
            // Looks up to 20 units down for ground; on a miss the ragdoll is lowered by the height
            // of this object's CapsuleCollider.
            if (Physics.Raycast(myTransform.position, -Vector3.up, out hit,20f))
            {
                goRagdoll.transform.position = hit.point;
                goRagdoll.transform.rotation = myTransform.rotation;
            }
            else
            {
                goRagdoll.transform.position = myTransform.position + new Vector3(0,-GetComponent<CapsuleCollider>().height,0);
                goRagdoll.transform.rotation = myTransform.rotation;
            }

            if(gameObject.CompareTag("Player"))
            {
                GenericSingleton<ScManager>.Instance.FncPlayerDied(goRagdoll.transform);
                GenericSingleton<UiManager>.Instance.FncPlayerDied();
            }

            // The ragdoll is removed DestroyDelay seconds later, 3 by default.
            Destroy(goRagdoll, DestroyDelay);
        }
        else
        {
            if(!myRigidbody)
            {
                gameObject.AddComponent<Rigidbody>();
                myRigidbody = GetComponent<Rigidbody>();
            }

            // The direction is not normalized, so the push grows with distance: 5 units away with
            // hitForce 10 gives an impulse of 50.
            Vector3 dir = myTransform.position - attacker.position;
            myRigidbody.isKinematic = false;
            // Only rotation around Y is frozen, so the body can tip over while falling.
            myRigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
            myRigidbody.AddForce(dir * hitForce, ForceMode.Impulse);
            // All colliders turn on with centers moved by the dead offsets, so with the default
            // offset a capsule drops by 0.5.
            EnableDisableColliders(true, true, false);
        }

        if(DeathSounds.Length>0)
        {
            int rand = Random.Range(0, DeathSounds.Length);
            if(RagdollDummy)
            {
                // This object is switched off by now, so the clip plays from its place on a source
                // of its own.
                AudioSource.PlayClipAtPoint(DeathSounds[rand], myTransform.position, myAudioSource.volume);
            }
            else
            {
                myAudioSource.clip = DeathSounds[rand];
                myAudioSource.Play();
            }
        }

        if(objectHitEffectScript)
        {
            objectHitEffectScript.enabled = true;
        }

        if(mapMarkerScript)
        {
            mapMarkerScript.FncShowMarker(false);
        }

        if (gameObject.CompareTag("Enemy") && objectHandlerScript)
        {
            objectHandlerScript.FncDead();
        }
    }

    void EnableDisableColliders(bool onBoxCol, bool onCapsuleCol, bool isColReset)
    {
        // Centers are always rebuilt from the cached values, so repeated calls never stack
        // offsets.
        for (int i = 0; i < myBoxColliders.Length; i++)
        {
            myBoxColliders[i].enabled = onBoxCol;
            myBoxColliders[i].center = isColReset ? boxCollidersCenter[i] : boxCollidersCenter[i] + DeadBoxColliderOffset;
        }
        for (int i = 0; i < myCapsuleColliders.Length; i++)
        {
            myCapsuleColliders[i].enabled = onCapsuleCol;
            myCapsuleColliders[i].center = isColReset ? capsuleCollidersCenter[i] : capsuleCollidersCenter[i] + DeadCapsuleColliderOffset;
        }
    }

    public void FncRevive() {
        CurrentHealth = TotalHealth;
        IsDead = false;
        EnableDisableColliders(true, false, true);
    }

    void FncStopAllSounds() {
        myAudioSource.Stop();
        myRigidbody.isKinematic = true;
    }
}
