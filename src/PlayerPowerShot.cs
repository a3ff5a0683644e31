/*
 * Drives a projectile. On start it is placed at a fixed position with its gravity, trigger mode
 * and collider set, optionally pushed along world z each frame, and given a looping sound that
 * fades in. A trigger hit with a listed tag passes Damage to the first damage receiver found on
 * the other collider or its parents and removes the projectile at once; any other hit removes it
 * after two seconds. The impact effect is shown and unparented on every hit, and disabling the
 * projectile shows the effect and schedules it for removal.
 */
using UnityEngine;

public class PlayerPowerShot : MonoBehaviour
{
    private Transform myTransform;
    private Rigidbody myRigidbody;
    private Collider myCollider;
    private AudioSource myAudioSource;

    public float Damage = 100f;
    public float LifeTime = 5f;
    public float HitForce = 50f;
    public bool UseGravity;
    public Vector3 StartPosition = new Vector3(0f, 1f, 0f);
    public Vector3 StartRotation = new Vector3(0f, 0f, 0f);
    public bool IsTrigger = true;
    public bool IsSelfFueled; //if this bullet is fueled itself then there is not any need to push it forward.
    public float ShootSpeed = 12f;
    public float VolumeLerpSpeed = 2f;
    public string[] CollisionTags = new string[] { "Enemy", "Tree" };
    public GameObject ImpactEffect;
    public AudioClip[] Sounds;
    private float posZ;
    private float targetVolume;

    private void Awake()
    {
        myTransform = this.transform;
        myRigidbody = this.GetComponent<Rigidbody>();
        myCollider = this.GetComponent<Collider>();
        myAudioSource = this.GetComponent<AudioSource>();
    }


    private void Start()
    {
        this.transform.position = StartPosition;
        myRigidbody.useGravity = UseGravity;
        myCollider.isTrigger = IsTrigger;
        myCollider.enabled = false;
    }

    private void Update()
    {
        if (IsSelfFueled)
        {
            // posZ starts at zero and only grows here, so z equals ShootSpeed times the
            // self-fueled time, e.g. 12 × 0.5 s = 6.
            posZ += ShootSpeed * Time.deltaTime;

            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, posZ);
        }

        // Volume is only ever raised toward the target, closing VolumeLerpSpeed × deltaTime of the
        // remaining gap each frame.
        if (myAudioSource.volume < targetVolume)
            myAudioSource.volume = Mathf.Lerp(myAudioSource.volume, targetVolume, VolumeLerpSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (CheckTag(other.tag))
        {
            // Receivers are tried in this order, and only the first match is damaged.
            if (other.GetComponent<DamageHandler>())
            {
                other.GetComponent<DamageHandler>().FncApplyDamage(Damage, myTransform, myTransform.position, HitForce);
                Destroy(this.gameObject);
            }
            else if (other.GetComponentInParent<DamageHandler>())
            {
                other.GetComponentInParent<DamageHandler>().FncApplyDamage(Damage, myTransform, myTransform.position, HitForce);
                Destroy(this.gameObject);
            }
            else if (other.GetComponent<IceDamageDetect>())
            {
                other.GetComponent<IceDamageDetect>().FncApplyDamage(Damage);
                Destroy(this.gameObject);
            }
            else if (other.GetComponent<ICE.Creatures.ICECreatureController>())
            {
                other.GetComponent<ICE.Creatures.ICECreatureController>().FncApplyDamage(Damage);
                Destroy(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject, 2f);
            }
        }
        else
        {
            Destroy(this.gameObject, 2f);
        }

        ImpactEffect.SetActive(true);
        // Unparenting keeps the effect in place and lets it outlive the projectile's destruction.
        ImpactEffect.transform.parent = null;
    }

    void OnEnable()
    {
        ImpactEffect.SetActive(false);
        FncChangeAudio(0, true, 0f, 1f);
    }

    void OnDisable()
    {
        ImpactEffect.SetActive(true);
        Destroy(ImpactEffect, 2f);
    }

    public void FncChangeAudio(int audioClipId, bool isLooping, float curVolume, float volumeTarget)
    {
        myAudioSource.clip = Sounds[audioClipId];
        myAudioSource.loop = isLooping;
        myAudioSource.volume = curVolume;
        targetVolume = volumeTarget;

        myAudioSource.Play();
    }

    /// <summary>
    /// Exact, case-sensitive match against each listed tag; an empty list matches nothing.
    /// </summary>
    private bool CheckTag(string otherTag)
    {
        for (int i = 0; i < CollisionTags.Length; i++)
        {
            if (otherTag == CollisionTags[i])
                return true;
        }

        return false;
    }
}
