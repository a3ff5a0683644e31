/*
 * Turns one-finger vertical swipes into movement actions for a third-person controller, and short
 * taps into a reset. The touch start is stored and each move is measured from it. AcceptInput
 * allows one action per touch until the finger lifts. All of this runs only in scenes whose build
 * index is above 1.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DalraVex
{
    public class InputHandler : MonoBehaviour
    {
        #region FieldsAndProperties

        public Vector2 SwipeDistance = new Vector2(40, 40);
        Vector2 TouchStartPos;

        Transform myTransform;
        Animator myAnimator;

        public vThirdPersonController playerController;

        public bool AcceptInput = true;

        public float SwipeSensitivty = 2f;

        #endregion

        #region Awake_Start_Update

        private void Awake()
        {
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                myTransform = transform;
                myAnimator = GetComponent<Animator>();
            }
        }

        void Update()
        {
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        TouchStartPos = touch.position;
                    }
                    else if (touch.phase == TouchPhase.Moved && AcceptInput)
                    {
                        // This is the offset from where the touch started, or from the spot of the
                        // last accepted swipe.
                        Vector2 currSwipePos = touch.position - TouchStartPos;

                        // A zero x would divide by zero below; setting it to 1 keeps the ratio
                        // finite.
                        if (currSwipePos.x == 0)
                        {
                            currSwipePos.x = 1;
                        }

                        float ratio = Mathf.Abs(currSwipePos.y / currSwipePos.x);

                        // The drag must be steep and long enough: (10, 60) gives ratio 6 > 2 and
                        // 60 > 40, so it counts, while (40, 60) gives 1.5 and is ignored.
                        if (ratio > SwipeSensitivty && Mathf.Abs(currSwipePos.y) > SwipeDistance.y)
                        {
                            if (currSwipePos.y > 0) //IDLE >>> RUNNING && WALKING >>> RUNNING
                            {
                                playerController.FncAction(1);
                                AcceptInput = false;
                            }
                            else if (currSwipePos.y < 0) //IDLE >>> WALKING && RUNNING >>> WALKING
                            {
                                playerController.FncAction(2);
                                AcceptInput = false;
                            }
                            TouchStartPos = touch.position;
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        // A tap ends within 10 pixels of its start (squared length under 100);
                        // after a swipe AcceptInput is false, so the same touch is not also
                        // treated as a tap.
                        if ((touch.position - TouchStartPos).sqrMagnitude < (10 * 10) && AcceptInput)
                        {
                            playerController.FncResetGiantAnims();
                            GenericSingleton<UiManager>.Instance.FncDebug(false, string.Empty);
                        }
                        // Re-arms input for the next touch.
                        AcceptInput = true;
                    }
                }
            }
        }

        #endregion
    }
}
