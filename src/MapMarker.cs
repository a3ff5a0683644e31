using UnityEngine;

/// <summary>
/// An enemy's or animal's marker on the map: FncShowMarker shows or hides its icon object.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public GameObject MarkerIcon;

    public void FncShowMarker(bool isShow)
    {
        MarkerIcon.SetActive(isShow);
    }
}
