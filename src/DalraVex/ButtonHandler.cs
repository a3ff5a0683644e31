/*
 * Completes a tutorial hint when a chosen pointer event fires on its UI element and every
 * configured requirement is met: a minimum hold time, a minimum drag time, a tap count and a delay
 * before acting. Each pointer callback that matches the selected event goes through
 * GetReadyToPerformAction, which arms the delay, counts taps and tries PerformAction. Update's
 * countdowns retry PerformAction when the delay or the hold finishes. Completing hides, shows and
 * destroys the listed objects and calls Strafe on the player controller held by the ScManager
 * singleton.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DalraVex
{
    public class ButtonHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public enum PointerHandler { PointerDown, PointerUp, PointerEnter, PointerExit, PointerClick, Drag, BeginDrag, EndDrag }
        public PointerHandler EnumPointerHandler;
        public GameObject[] GosToHide;
        public GameObject[] GosToShow;
        public GameObject[] GosToDestroy;

        [Tooltip("The delay before the action is performed e.g. If this is the last tutorial hint then wait for some seconds.")]
        public float TimeActionDelay;
        private float timerActionDelay;
        [Tooltip("How much time this button is held down before this tutorial hint is considered complete.")]
        public float TimeMinBtnHold;
        private float timerBtnHold;
        private bool isBtnHeld;
        [Tooltip("How much drag is required before this tutorial hint is considered complete.")]
        public float TimeMinDrag;
        private float timerDrag;
        [Tooltip("How much taps are required before this tutorial hint is considered complete.")]
        public int MinBtnTapsRequired;
        private int btnTapsCount;

        private void Start()
        {
            // Drag starts unfinished: with TimeMinDrag above zero, PerformAction stays blocked
            // until drag events have used up this much time, while zero leaves this gate satisfied
            // from the start.
            timerDrag = TimeMinDrag;
        }

        private void Update()
        {
            CustomTimer();
        }


        public void OnPointerDown(PointerEventData data)
        {
            // The hold timer is armed on every press whatever event is chosen, before the action
            // check; releasing early stops it without finishing.
            timerBtnHold = TimeMinBtnHold;
            isBtnHeld = true;

            if (EnumPointerHandler == PointerHandler.PointerDown)
                GetReadyToPerformAction();
        }

        public void OnPointerUp(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.PointerUp)
                GetReadyToPerformAction();

            isBtnHeld = false;
        }

        public void OnPointerEnter(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.PointerEnter)
                GetReadyToPerformAction();
        }

        public void OnPointerExit(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.PointerExit)
                GetReadyToPerformAction();
        }

        public void OnPointerClick(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.PointerClick)
                GetReadyToPerformAction();
        }

        public void OnDrag(PointerEventData data)
        {
            // Drag time is counted per drag callback using that frame's deltaTime, so only frames
            // in which the pointer moves count; finishing it arms the action delay.
            if (timerDrag > 0f)
            {
                timerDrag -= Time.deltaTime;

                if (timerDrag <= 0f)
                {
                    timerDrag = 0f;
                    timerActionDelay = TimeActionDelay;
                }
            }

            if (EnumPointerHandler == PointerHandler.Drag)
                GetReadyToPerformAction();
        }

        public void OnBeginDrag(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.BeginDrag)
                GetReadyToPerformAction();
        }

        public void OnEndDrag(PointerEventData data)
        {
            if (EnumPointerHandler == PointerHandler.EndDrag)
                GetReadyToPerformAction();
        }

        /// <summary>
        /// Arms the delay only if none is running, so repeated events do not restart it. For
        /// example, with TimeActionDelay 2 the first event starts a 2 s wait, PerformAction fails
        /// now, and CustomTimer calls it when the wait ends.
        /// </summary>
        void GetReadyToPerformAction()
        {
            if (timerActionDelay <= 0f)
                timerActionDelay = TimeActionDelay;

            // Taps are counted only when a count is required; with MinBtnTapsRequired 3, the third
            // matching event is the first that can pass.
            if (MinBtnTapsRequired > 0)
                btnTapsCount += 1;

            PerformAction();
        }

        void PerformAction()
        {
            // All four gates must be at zero or met at the same moment; otherwise nothing happens,
            // and a later event or timer must call again.
            if (timerActionDelay <= 0f && timerBtnHold <= 0f && timerDrag <= 0f && btnTapsCount >= MinBtnTapsRequired)
            {
                for (int i = 0; i < GosToHide.Length; i++)
                {
                    GosToHide[i].SetActive(false);
                }

                for (int i = 0; i < GosToShow.Length; i++)
                {
                    GosToShow[i].SetActive(true);
                }

                for (int i = 0; i < GosToDestroy.Length; i++)
                {
                    Destroy(GosToDestroy[i]);
                }

                GenericSingleton<ScManager>.Instance.PlayerTpcScript.Strafe();
            }
        }

        void CustomTimer()
        {
            // Reaching zero here is what fires a delayed action; a delay that ends while any other
            // gate is still unmet has no effect.
            if (timerActionDelay > 0f)
            {
                timerActionDelay -= Time.deltaTime;

                if (timerActionDelay <= 0f)
                {
                    timerActionDelay = 0f;
                    PerformAction();
                }
            }

            if (isBtnHeld && timerBtnHold > 0f)
            {
                timerBtnHold -= Time.deltaTime;

                if (timerBtnHold <= 0f)
                {
                    timerBtnHold = 0f;
                    // A completed hold starts the action delay; a pointer-down hint, whose event
                    // has passed, acts at once when there is no delay.
                    timerActionDelay = TimeActionDelay;
                    if (EnumPointerHandler == PointerHandler.PointerDown)
                        PerformAction();
                }
            }
        }
    }
}
