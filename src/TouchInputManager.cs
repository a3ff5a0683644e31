/*
 * Turns on-screen button state into smoothed Horizontal and Vertical axis values. Each Fnc method
 * is called with whether the pointer is over its button, a target value and a ramp speed. Update
 * moves each axis toward its target while Fire1 is held and back toward zero otherwise, and
 * GetAxis returns the current values.
 */
using UnityEngine;

public class TouchInputManager : MonoBehaviour
{
    private bool isRace;
    private bool isReverse;
    private bool isSteerRight;
    private bool isSteerLeft;
    /// <summary>
    /// Targets the axes ramp toward while the matching button is held; each holds whatever value
    /// the caller last passed.
    /// </summary>
    private float horizontalAxisPosFinalValue;
    private float horizontalAxisNegFinalValue;
    private float verticalAxisPositiveFinalValue;
    private float verticalAxisNegativeFinalValue;
    private float horizontalAxisCurrentValue;
    private float verticalAxisCurrentValue;
    /// <summary>
    /// Ramp speeds in units per second. Each pair of opposite buttons shares one speed, so the last
    /// button reported sets it for both directions.
    /// </summary>
    float sensitivityX;
    float sensitivityY;
    string axisName;

    private void Update()
    {
        if (Input.GetButton("Fire1"))
        {
            // Race wins when both race and reverse are flagged, and with neither flagged the axis
            // eases back to zero.
            if (isRace)
            {
                // MoveTowards steps by sensitivity times frame time without overshooting: with
                // sensitivity 2 at 50 frames per second the step is 0.04, so going from 0 to a
                // target of 1 takes 25 frames.
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue,
                    verticalAxisPositiveFinalValue, sensitivityY * Time.deltaTime);
            }
            else if (isReverse)
            {
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue,
                    verticalAxisNegativeFinalValue, sensitivityY * Time.deltaTime);
            }
            else
            {
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, 0,
                    sensitivityY * Time.deltaTime);
            }

            // Right steering takes precedence over left when both are flagged.
            if (isSteerRight)
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue,
                    horizontalAxisPosFinalValue, sensitivityX * Time.deltaTime);
            }
            else if (isSteerLeft)
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue,
                    horizontalAxisNegFinalValue, sensitivityX * Time.deltaTime);
            }
            else
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, 0,
                    sensitivityX * Time.deltaTime);
            }
        }
        else
        {
            // Without Fire1 held, both axes return to zero whatever the button flags say.
            horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, 0,
                    sensitivityX * Time.deltaTime);
            verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, 0,
                    sensitivityY * Time.deltaTime);
        }
    }

    #region Public Functions

    public void FncRace(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isRace = _pointerOver;
        verticalAxisPositiveFinalValue = _axisValue;
        sensitivityY = _sensitivity;
        axisName = _axisName;
    }

    public void FncReverse(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isReverse = _pointerOver;
        verticalAxisNegativeFinalValue = _axisValue;
        sensitivityY = _sensitivity;
        axisName = _axisName;
    }

    public void FncSteerRight(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isSteerRight = _pointerOver;
        horizontalAxisPosFinalValue = _axisValue;
        sensitivityX = _sensitivity;
        axisName = _axisName;
    }

    public void FncSteerLeft(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isSteerLeft = _pointerOver;
        horizontalAxisNegFinalValue = _axisValue;
        sensitivityX = _sensitivity;
        axisName = _axisName;
    }

    /// <summary>
    /// Only the exact names Horizontal and Vertical are recognised; any other name yields zero.
    /// </summary>
    public float GetAxis(string _axisName)
    {
        if (_axisName == "Horizontal")
        {
            return horizontalAxisCurrentValue;
        }
        if (_axisName == "Vertical")
        {
            return verticalAxisCurrentValue;
        }
        return 0;
    }

    #endregion
}
