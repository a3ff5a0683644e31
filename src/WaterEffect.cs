/*
 * Scrolls the main texture of this object's material at MoveSpeed units per second and, when
 * enabled, swings the shader's _Parallax value between MinHeight and MaxHeight.
 */
using UnityEngine;

public class WaterEffect : MonoBehaviour
{
    private Material mMaterial;
    private float offsetX;
    private float offsetY;

    public Vector2 MoveSpeed = new Vector2(0.02f, 0.02f);
    public bool WobbleEffect;
    private bool isWobbleUp;
    public float MinHeight = 0.005f;
    public float MaxHeight = 0.08f;
    public float WobbleSpeed = 0.02f;
    private float parallaxVal = 0.005f;

    private void Awake()
    {
        mMaterial = GetComponent<MeshRenderer>().material;
    }

    private void Update()
    {
        offsetX += MoveSpeed.x * Time.deltaTime;
        offsetY += MoveSpeed.y * Time.deltaTime;

        mMaterial.mainTextureOffset = new Vector2(offsetX, offsetY);

        if (WobbleEffect)
        {
            // Starts moving down from 0.005, so with the defaults it turns upward at once; a full
            // sweep from 0.005 to 0.08 at 0.02 per second takes about 3.75 s.
            if (isWobbleUp)
            {
                parallaxVal += WobbleSpeed * Time.deltaTime;

                if (parallaxVal >= MaxHeight)
                    isWobbleUp = false;
            }
            else
            {
                parallaxVal -= WobbleSpeed * Time.deltaTime;

                if (parallaxVal <= MinHeight)
                    isWobbleUp = true;
            }

            mMaterial.SetFloat("_Parallax", parallaxVal);
        }
    }
}
