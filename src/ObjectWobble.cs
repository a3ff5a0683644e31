/*
 * When Wobble is on, each frame turns the object away from its starting local rotation by noisy
 * yaw and pitch angles, clamped to the configured limits. Each offset eases toward a random target
 * that follows a cosine or sine of time. When Wobble is off, both offsets reset to zero, snapping
 * the object back to its starting rotation.
 */
using UnityEngine;

public class ObjectWobble : MonoBehaviour
 {
    private Transform mTransform;   
    public Vector2 HorizontalWobbleLimit = new Vector2(5, 5);
    public Vector2 VerticalWobbleLimit = new Vector2(5, 5);
    public float WobbleSpeed = 5;
    public bool Wobble;
    
    
    
    private float noiseX = 200;
    private float noiseY = 200;
    
    private Quaternion originalRotation;
    private float rotationX;
    private float rotationY;
    private float rotationXtemp;
    private float rotationYtemp;
    private float noisedeltaX;
    private float noisedeltaY;
    
    float minimumX;
    float maximumX;
    float minimumY;
    float maximumY;

    
    private void Awake()
    {
        mTransform = transform;
        originalRotation = mTransform.localRotation;
    }
    
    void Start ()
    {
        // Each limit is how far it may turn to either side, e.g. (5, 5) keeps it within -5 to 5
        // degrees.
        minimumX = -HorizontalWobbleLimit.x;
        // Limits are read only here, so editing them after Start has no effect.
        maximumX = HorizontalWobbleLimit.y;
        minimumY = -VerticalWobbleLimit.x;
        maximumY = VerticalWobbleLimit.y;
    }
    
    void Update ()
    {
        if (Wobble)
        {
            // Each frame moves the offset 1/100 of the way toward a target of cos(t)·r/5·200, with
            // r an integer from -10 to 9. For example, from 0 with cos = 1 and r = 5, the target
            // is 200 and the offset becomes 2. A timeScale of 0 freezes it.
            noisedeltaX += (((Mathf.Cos(Time.time) * Random.Range(-10, 10)/5) * noiseX) - noisedeltaX) / 100 * Time.timeScale;
            noisedeltaY += (((Mathf.Sin(Time.time) * Random.Range(-10, 10)/5) * noiseY) - noisedeltaY) / 100 * Time.timeScale;
        }
        else
        {
            noisedeltaX = 0;
            noisedeltaY = 0;
        }



        // Only the applied angle is clamped; noisedeltaX itself can drift past the limit, up to
        // the target's ±400.
        rotationX = ClampAngle(noisedeltaX, minimumX, maximumX);
        rotationY = ClampAngle(noisedeltaY, minimumY, maximumY);
    
        Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
        mTransform.localRotation = originalRotation * xQuaternion * yQuaternion;
    }
    
    /// <summary>
    /// Wraps once by 360 when beyond ±360, then clamps. With the default limits, 370 becomes 10 and
    /// then 5.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp (angle, min, max);
    }
}
