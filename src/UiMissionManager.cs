/*
 * A MonoBehaviour with an empty body that can be attached to objects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class UiMissionManager : MonoBehaviour
{

}
