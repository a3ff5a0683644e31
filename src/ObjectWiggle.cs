/*
 * Moves an object back and forth along each world axis independently. Each coordinate climbs at
 * its Speed until it passes its Amount value, then falls back until it drops below its starting
 * coordinate. The three axes keep separate direction flags, so they can be out of step, and the
 * combined position is written every frame.
 */
using UnityEngine;

public class ObjectWiggle : MonoBehaviour
{
    private Transform myTransform;
    private Vector3 startPos;
    private Quaternion startRot;

    public Vector3 Speed = new Vector3(0f, 1f, 0f);
    public Vector3 Amount = new Vector3(0f, 1f, 0f);

    float xPos;
    float yPos;
    float zPos;
    bool xReached;
    bool yReached;
    bool zReached;

    private void Awake()
    {
        myTransform = this.transform;
        startPos = myTransform.position;
        startRot = myTransform.rotation;
    }

    private void Start()
    {
        xPos = myTransform.position.x;
        yPos = myTransform.position.y;
        zPos = myTransform.position.z;
    }

    private void Update()
    {
        if (xReached)
        {
            if (xPos >= startPos.x)
            {
                xPos -= Speed.x * Time.deltaTime;
            }
            else
            {
                xReached = false;
            }
        }
        else
        {
            // Amount is compared with the coordinate itself, not an offset. With start y 0,
            // Amount.y 1 and Speed.y 1, y rises for about a second to just over 1, then falls for
            // about a second to just under 0.
            if (xPos <= Amount.x)
            {
                xPos += Speed.x * Time.deltaTime;
            }
            else
            {
                xReached = true;
            }
        }


        if (yReached)
        {
            if (yPos >= startPos.y)
            {
                yPos -= Speed.y * Time.deltaTime;
            }
            else
            {
                yReached = false;
            }
        }
        else
        {
            if (yPos <= Amount.y)
            {
                yPos += Speed.y * Time.deltaTime;
            }
            else
            {
                yReached = true;
            }
        }


        if (zReached)
        {
            if (zPos >= startPos.z)
            {
                zPos -= Speed.z * Time.deltaTime;
            }
            else
            {
                zReached = false;
            }
        }
        else
        {
            if (zPos <= Amount.z)
            {
                zPos += Speed.z * Time.deltaTime;
            }
            else
            {
                zReached = true;
            }
        }

        Vector3 posVector = new Vector3(xPos, yPos, zPos);

        myTransform.position = posVector;
    }
}
