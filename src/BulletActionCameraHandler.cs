/*
 * Runs the slow-motion camera that follows a player bullet. Enabling it slows time to
 * StartTimeScale and shrinks the physics step by the same factor, and disabling it returns time to
 * normal. BulletHandler turns it on and then calls FncTargetBullet, which hands the bullet to the
 * SmoothFollowCSharp on this object.
 */
using UnityEngine;

public class BulletActionCameraHandler : MonoBehaviour
{
    public float StartTimeScale = 0.4f;
    public float MidTimeScale = 0.2f;
    public float FinalTimeScale = 0.7f;

    public float TimerStartTimeScale = 1;
    public float TimerMidTimeScale = 1;
    public float TimerFinalTimeScale = 0.5f;

    public Transform Target;

    private Transform mTransform;
    private float timerStartTimeScale;
    private float timerMidTimeScale;
    private float timerFinalTimeScale;

    private bool isLastEnemy;
    private SmoothFollowCSharp smoothFollowCSharpScript;

    private void Awake()
    {
        mTransform = transform;
        // Calling Start here caches SmoothFollowCSharp when the object activates, because
        // FncTargetBullet can be called on that same frame, before Unity runs Start.
        Start();
    }

    // Start is called before the first frame update
    void Start()
    {
        smoothFollowCSharpScript = GetComponent<SmoothFollowCSharp>();
    }

    private void OnEnable()
    {
        Time.timeScale = StartTimeScale;
        // Scales fixedDeltaTime with time; at 0.4 it goes from 0.02 to 0.008 until OnDisable.
        Time.fixedDeltaTime *= Time.timeScale;
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
        // Dividing by StartTimeScale undoes the multiply in OnEnable: 0.008 / 0.4 gives 0.02
        // again.
        Time.fixedDeltaTime /= StartTimeScale;
    }

    void zUpdate()
    {
        if (isLastEnemy)
        {
            mTransform.LookAt(Target.position);
        }
    }

    public void FncTargetBullet(Transform targetBullet) {
        Target = targetBullet;
        smoothFollowCSharpScript.Target = Target;
    }
}
