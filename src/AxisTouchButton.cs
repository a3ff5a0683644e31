/*
 * Turns a UI button into one direction of a virtual driving axis. When a pointer enters the button
 * it starts an action on the scene's TouchInputManager, and when the pointer leaves it stops that
 * action. The axis and sign set in the inspector pick one of four manager calls: race, reverse,
 * steer right or steer left. Each call receives an on/off flag, the sign as +1 or -1, the
 * sensitivity and the axis name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AxisTouchButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	TouchInputManager touchInputManagerScript;
	public enum AxisTypes {Horizontal, Vertical};
	public AxisTypes AxisType;
	public enum AxisValues { Positive = 1, Negative = -1 }
	public AxisValues AxisValue = AxisValues.Positive;
	public float Sensitivity = 3f;

	void Start()
	{
		// The object tagged GameController must carry a TouchInputManager by the time Start runs,
		// because both pointer handlers call it.
		touchInputManagerScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<TouchInputManager>();
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (AxisType.ToString() == "Vertical" && AxisValue == AxisValues.Positive)
		{
			touchInputManagerScript.FncRace(true, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
		if (AxisType.ToString() == "Vertical" && AxisValue == AxisValues.Negative)
		{
			touchInputManagerScript.FncReverse(true, (int)AxisValue, Sensitivity, AxisType.ToString());
		}

		if (AxisType.ToString() == "Horizontal" && AxisValue == AxisValues.Positive)
		{
			touchInputManagerScript.FncSteerRight(true, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
		if (AxisType.ToString() == "Horizontal" && AxisValue == AxisValues.Negative)
		{
			touchInputManagerScript.FncSteerLeft(true, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		if (AxisType.ToString() == "Vertical" && AxisValue == AxisValues.Positive)
		{
			touchInputManagerScript.FncRace(false, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
		if (AxisType.ToString() == "Vertical" && AxisValue == AxisValues.Negative)
		{
			touchInputManagerScript.FncReverse(false, (int)AxisValue, Sensitivity, AxisType.ToString());
		}

		if (AxisType.ToString() == "Horizontal" && AxisValue == AxisValues.Positive)
		{
			touchInputManagerScript.FncSteerRight(false, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
		if (AxisType.ToString() == "Horizontal" && AxisValue == AxisValues.Negative)
		{
			touchInputManagerScript.FncSteerLeft(false, (int)AxisValue, Sensitivity, AxisType.ToString());
		}
	}
}
