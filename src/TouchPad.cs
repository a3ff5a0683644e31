/*
 * Turns drag gestures on this UI element into camera look input for the player's third-person
 * controller, on mobile, in the gameplay scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Invector.CharacterController;

public class TouchPad : MonoBehaviour, IDragHandler {

    [Header("If you find that the sensitivity is too fast with the new slider you can decrease this value.")]

    public float TouchSensMult = 0.05f;


    private vThirdPersonController cc;
    private AdInvectorTpc adInvectorTpcScript;
    private Vector2 dragDelta;

    void Start()
    {
        // The controller is looked up only in the gameplay scene, the one scene Update drives it
        // in.
        if(SceneManager.GetActiveScene().name == "S3_GamePlay")
        {
            cc = GenericSingleton<ScManager>.Instance.Player.GetComponent<vThirdPersonController>();
            adInvectorTpcScript = GenericSingleton<ScManager>.Instance.Player.GetComponent<AdInvectorTpc>();
        }
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "S3_GamePlay" && GenericSingleton<ScManager>.Instance.IsMobile)
        {
            cc.MouseX = dragDelta.x * TouchSensMult;
            cc.MouseY = dragDelta.y * TouchSensMult;

            // The delta is cleared after use, so each drag event feeds one frame. A delta of
            // (20,-10) gives MouseX 1 and MouseY -0.5, and look input stops when dragging stops.
            dragDelta = new Vector2(0, 0);
        }
    }

	public void OnDrag(PointerEventData data)
	{
        // Several drag events in one frame overwrite each other, so only the last delta counts.
        dragDelta = data.delta;
	}
}
