/*
 * Each left mouse press spawns a copy of Bullet at this object's position and rotation and
 * activates it.
 */
using UnityEngine;

public class WeaponHandler : MonoBehaviour
{
    public GameObject Bullet;
    public Transform Target;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject bul = Instantiate(Bullet, transform.position, transform.rotation);
            bul.SetActive(true);
        }
    }
}
