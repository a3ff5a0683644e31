/*
 * Moves a bullet along its forward axis and checks a short ray ahead each frame. When the ray hits
 * the opposing side's collider, the bullet applies damage through DamageHandler and shows a blast
 * effect, and any ray hit switches the bullet off. Bullets tagged BulletPlayer also swap cameras:
 * enabling one hides the main and FPS cameras and places the bullet action camera beside it, and
 * disabling it brings them back. Awake calls Start so the camera references exist before the first
 * OnEnable, which Unity runs ahead of Start.
 */
using UnityEngine;

public class BulletHandler : MonoBehaviour {
    public float BulletDamage = 50;
    public float BulletSpeed = 100;
    public float ActionCameraDist = 10;
    public float ForwardRayLength = 10f;

    Transform myTransform;

    private Rigidbody myRigidbody;
    private AudioSource myAudioSource;
    public GameObject BlastEffect;

    private bool isBlasted;

    public AudioClip BulletFireSound;
    public AudioClip BulletHitSound;

    Transform mainCamera;
    public Transform fpsCamera;
    public Transform bulletActionCamera;
    BulletActionCameraHandler bulletActionCameraHandlerScript;

    private void Awake()
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody>();
        myAudioSource = GetComponent<AudioSource>();
        Start();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.CompareTag("BulletPlayer"))
        {
            mainCamera = GenericSingleton<ScManager>.Instance.GoMainCamera.transform;
            // fpsCamera and bulletActionCamera are handed in by the scene.
            bulletActionCameraHandlerScript = bulletActionCamera.GetComponent<BulletActionCameraHandler>();
        }
    }

    private void OnEnable()
    {
        // Clears the hit flag and leftover motion from a previous flight before the fire sound
        // plays.
        BulletReset();
        myAudioSource.PlayOneShot(BulletFireSound);

        if(CompareTag("BulletPlayer"))
        {
            mainCamera.GetComponent<Camera>().enabled = false;
            fpsCamera.GetComponent<Camera>().enabled = false;
            bulletActionCamera.gameObject.SetActive(true);

            // Random.Range with ints excludes the upper bound, so rand is 0 or 1 and the camera
            // sits ActionCameraDist to the bullet's left or right, 10 units by default.
            int rand = Random.Range(0, 2);
            if(rand == 0)
            {
                bulletActionCamera.position = myTransform.position - myTransform.right * ActionCameraDist;
            }
            else
            {
                bulletActionCamera.position = myTransform.position + myTransform.right * ActionCameraDist;
            }

            // The camera is active by now, so its handler has run Awake and holds its follow
            // script.
            bulletActionCameraHandlerScript.FncTargetBullet(myTransform);
        }
    }

    private void OnDisable()
    {
        if(CompareTag("BulletPlayer"))
        {
            mainCamera.GetComponent<Camera>().enabled = true;
            fpsCamera.GetComponent<Camera>().enabled = true;
            bulletActionCamera.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
 
        // isBlasted stops a second hit from being counted on the same flight.
        if(!isBlasted && Physics.Raycast(myTransform.position,myTransform.forward,out hit, ForwardRayLength))
        {
            Debug.DrawRay(myTransform.position, myTransform.forward, Color.red, ForwardRayLength);

            //Player
            if (gameObject.CompareTag("BulletPlayer") && hit.collider.CompareTag("Enemy"))
            {
                isBlasted = true;
                // The damage goes to the DamageHandler on the collider that was hit, with this
                // bullet as attacker and a hit force of 10.
                hit.collider.GetComponent<DamageHandler>().FncApplyDamage(BulletDamage, myTransform, hit.point, 10f);

                if(BlastEffect)
                {
                    BlastEffect.transform.position = hit.point;
                    BlastEffect.SetActive(true);
                }
            }

            //Enemy
            if (gameObject.CompareTag("BulletEnemy") && hit.collider.CompareTag("Player"))
            {
                isBlasted = true;
                hit.collider.GetComponent<DamageHandler>().FncApplyDamage(BulletDamage, myTransform, hit.point, 10f);

                if (BlastEffect)
                {
                    BlastEffect.transform.position = hit.point;
                    BlastEffect.SetActive(true);
                }
            }

            // Deactivating runs OnDisable, which restores the cameras for player bullets; hitting
            // anything in range ends the flight, not only a target.
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // Keeps the bullet at BulletSpeed along its forward, so each step stays within the forward
        // ray.
        myRigidbody.velocity = myTransform.forward * BulletSpeed;
    }

    void BulletReset()
    {
        isBlasted = false;
        if(BlastEffect)
        {
            BlastEffect.transform.localPosition = new Vector3(0, 0, 0);
            BlastEffect.transform.localRotation = Quaternion.Euler(0, 0, 0);
            BlastEffect.SetActive(false);
        }

        // Zeroing both velocities lets a re-enabled bullet start from rest; FixedUpdate then sets
        // its speed.
        myRigidbody.velocity = new Vector3(0, 0, 0);
        myRigidbody.angularVelocity = new Vector3(0, 0, 0);
    }
}
