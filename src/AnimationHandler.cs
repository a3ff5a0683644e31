/*
 * Runs on animator states to play sounds and trigger show or hide calls on the animator object's
 * ObjectHandler. Entering a state caches the animator, its transform and the ObjectHandler,
 * creates an AudioSource child on first use, and starts playback in the chosen mode. While the
 * state runs, CustomTimer advances array or random playback every SingleSoundLifeTime. Hide and
 * show calls are made at enter, at normalized-time thresholds and at exit. The isAnimationPlaying
 * flag keeps each true call paired with one later false call. Listed animator parameters are also
 * written at the chosen phase. Exiting stops the audio and clears the timer.
 */
using UnityEngine;

public class AnimationHandler : StateMachineBehaviour
{
    [System.Serializable]
    public class ClassSounds
    {
        public AudioClip[] Sounds;
        /// <summary>
        /// Becomes the name of the child GameObject created to hold the AudioSource.
        /// </summary>
        public string AudioSourceName = "GoAudioSource";
        [Range(0, 1)] public float SoundVolume = 1;
        [Range(0, 1)] public float SpatialBlend = 1;
        /// <summary>
        /// Delay in seconds between clips in the array and random modes. It is also the arming
        /// value for timerSoundLife.
        /// </summary>
        public float SingleSoundLifeTime = 0.5f;

        public enum EnumSoundPlayOptions
        {
            PlayFirstSoundOnce,         //Directly play the first sound once
            PlayFullArrayOnce,          //Play the array one time, SingleSoundLifeTime specifies the delay between them (might overlap)
            LoopFirstSound,             //loop the first sound with no delay
            LoopFullArray,              //loop the array one after the other with "SingleSoundLifeTime" delay
            /// <summary>
            /// Plays a random clip on enter and another one every SingleSoundLifeTime.
            /// </summary>
            PlayRandomSound,
        }
        public EnumSoundPlayOptions SoundPlayOption = EnumSoundPlayOptions.LoopFullArray;
    }
    public ClassSounds SoundsClass;

    [System.Serializable]
    public class ClassEvents
    {
        [Header("-----Animation Enter-----")] public bool ApplyEventAtEnter;
        [Header("-----Animation Update-----")] public bool ApplyNormalTimeStart;
        /// <summary>
        /// Thresholds are compared with "&gt;" against normalizedTime, which is 0 at the start of
        /// the clip and 1 at the end of its first loop. A Start value of 0.2 fires after 20 percent
        /// of the first loop.
        /// </summary>
        public float NormalTimeStart = 0.2f;

        public bool ApplyNormalTimeMid;
        public float NormalTimeMid = 0.5f;

        public bool ApplyNormalTimeEnd;
        public float NormalTimeEnd = 0.8f;

        [Header("-----Animation Exit-----")] public bool ApplyEventAtExit;
    }
    public ClassEvents EventsClass;

    [System.Serializable]
    public class ClassAnimatorParameters
    {
        public enum EnumAnimationStatePhases
        {
            StateEnter,
            StateUpdate,
            StateExit,
        }
        public EnumAnimationStatePhases EnumAnimationStatePhase;

        [Header("-----Bools-----")]
        public string[] Bools;
        public bool IsOn;
        [Header("-----Floats-----")]
        public string[] Floats;
        public float FloatValue;
        [Header("-----Ints-----")]
        public string[] Ints;
        public int IntValue;
    }
    public ClassAnimatorParameters[] AnimatorParametersClass;

    private Transform myTransform;
    private Animator myAnimator;
    private AudioSource myAudioSource;
    /// <summary>
    /// Kept between state entries, so playback at enter starts from wherever the index was left.
    /// </summary>
    private int curSoundId;
    /// <summary>
    /// True after a show call (true) until a matching hide call (false). Enter, Start, Mid, End and
    /// exit all check it, so the calls alternate.
    /// </summary>
    private bool isAnimationPlaying;
    private bool isNormalTimeStartApplied;
    private ObjectHandler objectHandlerScript;
    /// <summary>
    /// Zero means no further clip is scheduled.
    /// </summary>
    private float timerSoundLife;

    //Whenever the animation is about to play
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EnterState(animator);
        HandleSound();
        // The Start event shows once per entry, so a later Mid or End hide is not undone.
        isNormalTimeStartApplied = false;

        // Skipped if a show call is still pending from earlier.
        if (EventsClass.ApplyEventAtEnter && !isAnimationPlaying)
        {
            isAnimationPlaying = true;
            if (objectHandlerScript)
            {
                objectHandlerScript.FncHideDestroyObjsAtAnimation(true);
            }
        }
        if (AnimatorParametersClass.Length > 0)
        {
            for (int i = 0; i < AnimatorParametersClass.Length; i++)
            {
                if (AnimatorParametersClass[i].EnumAnimationStatePhase == ClassAnimatorParameters.EnumAnimationStatePhases.StateEnter)
                {
                    AnimationStateHandle(i);
                }
            }
        }
    }

    //During update of the animator mixer
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Sound scheduling runs before the time-based events each update.
        CustomTimer();
        UpdateHandleEvent(stateInfo);

        if (AnimatorParametersClass.Length > 0)
        {
            for (int i = 0; i < AnimatorParametersClass.Length; i++)
            {
                if (AnimatorParametersClass[i].EnumAnimationStatePhase == ClassAnimatorParameters.EnumAnimationStatePhases.StateUpdate)
                {
                    AnimationStateHandle(i);
                }
            }
        }
    }

    //Whenever the animation is done playing
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Stopping the source and clearing the timer keeps array or random playback from
        // continuing after the state ends.
        if (myAudioSource)
        {
            myAudioSource.Stop();
        }
        timerSoundLife = 0;

        if (EventsClass.ApplyEventAtExit && isAnimationPlaying)
        {
            isAnimationPlaying = false;
            if (objectHandlerScript)
            {
                objectHandlerScript.FncHideDestroyObjsAtAnimation(false);
            }
        }
        if (AnimatorParametersClass.Length > 0)
        {
            for (int i = 0; i < AnimatorParametersClass.Length; i++)
            {
                if (AnimatorParametersClass[i].EnumAnimationStatePhase == ClassAnimatorParameters.EnumAnimationStatePhases.StateExit)
                {
                    AnimationStateHandle(i);
                }
            }
        }
    }

    private void EnterState(Animator animator)
    {
        if (!myTransform)
        {
            myTransform = animator.transform;
        }
        myAnimator = animator;
        // Looked up on the animator's own object on every entry. A missing component just disables
        // the hide and show calls.
        objectHandlerScript = myTransform.GetComponent<ObjectHandler>();
    }
    private void HandleSound()
    {
        // An empty Sounds array plays nothing and creates no AudioSource.
        if (SoundsClass.Sounds.Length > 0)
        {
            CreateAudioSource();
            if (myAudioSource)
            {
                switch (SoundsClass.SoundPlayOption)
                {
                    case ClassSounds.EnumSoundPlayOptions.PlayFirstSoundOnce:
                        PlayOneShotSound(SoundsClass.Sounds[curSoundId]);
                        break;

                    case ClassSounds.EnumSoundPlayOptions.PlayFullArrayOnce:
                        // Arms the timer. For three clips starting at index 0, clip 0 plays now,
                        // clip 1 at 0.5 s and clip 2 at 1.0 s. At 1.5 s the index wraps and the
                        // timer stops.
                        timerSoundLife = SoundsClass.SingleSoundLifeTime;
                        PlaySound(SoundsClass.Sounds[curSoundId]);
                        break;

                    case ClassSounds.EnumSoundPlayOptions.LoopFirstSound:
                        PlaySound(SoundsClass.Sounds[curSoundId]);
                        break;

                    case ClassSounds.EnumSoundPlayOptions.LoopFullArray:
                        timerSoundLife = SoundsClass.SingleSoundLifeTime;
                        PlaySound(SoundsClass.Sounds[curSoundId]);
                        break;

                    case ClassSounds.EnumSoundPlayOptions.PlayRandomSound:
                        timerSoundLife = SoundsClass.SingleSoundLifeTime;
                        PlayRandomSound();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Creates the source once per behaviour and parents it to the animator's transform. Loop,
    /// volume and blend are applied only at creation.
    /// </summary>
    private void CreateAudioSource()
    {
        if (!myAudioSource)
        {
            //Create new audio source
            GameObject cs;
            cs = new GameObject();
            cs.AddComponent<AudioSource>();
            cs.gameObject.name = SoundsClass.AudioSourceName;
            cs.transform.parent = myTransform;
            myAudioSource = cs.GetComponent<AudioSource>();
            SetAudioSource();
        }
    }
    private void SetAudioSource()
    {
        // Only LoopFirstSound loops the source itself. It arms no timer, so repetition comes from
        // the AudioSource.
        if (SoundsClass.SoundPlayOption == ClassSounds.EnumSoundPlayOptions.LoopFirstSound)
        {
            myAudioSource.loop = true;
        }
        else
        {
            myAudioSource.loop = false;
        }

        myAudioSource.volume = SoundsClass.SoundVolume;
        myAudioSource.spatialBlend = SoundsClass.SpatialBlend;
    }
    private void PlaySound(AudioClip sound)
    {
        myAudioSource.clip = sound;
        myAudioSource.Play();
    }
    private void PlayOneShotSound(AudioClip sound)
    {
        myAudioSource.PlayOneShot(sound, SoundsClass.SoundVolume);
    }
    private void PlayNextSoundInArray()
    {
        if (SoundsClass.Sounds.Length > 0)
        {
            // For LoopFullArray the index wraps to 0 and playback continues indefinitely.
            curSoundId++;
            if (curSoundId >= SoundsClass.Sounds.Length)
            {
                curSoundId = 0;
                if (SoundsClass.SoundPlayOption == ClassSounds.EnumSoundPlayOptions.PlayFullArrayOnce)
                {
                    timerSoundLife = 0;
                    return;
                }
            }
            PlaySound(SoundsClass.Sounds[curSoundId]);
        }
    }
    private void PlayRandomSound()
    {
        if (SoundsClass.Sounds.Length > 0)
        {
            // The int Random.Range excludes the upper bound, so every index from 0 to Length - 1
            // can be chosen, including the same clip twice in a row.
            curSoundId = Random.Range(0, SoundsClass.Sounds.Length);
            PlaySound(SoundsClass.Sounds[curSoundId]);
        }
    }

    /// <summary>
    /// Start shows once per entry because isNormalTimeStartApplied blocks it on later loops. With
    /// Start at 0.2 and Mid at 0.5, the show fires at 0.25 and the hide at 0.55. At 1.3 the Start
    /// check passes, but the flag stops it.
    /// </summary>
    private void UpdateHandleEvent(AnimatorStateInfo stateInfo)
    {
        if (EventsClass.ApplyNormalTimeStart)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeStart && !isAnimationPlaying && !isNormalTimeStartApplied)
            {
                isAnimationPlaying = true;
                isNormalTimeStartApplied = true;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(true);
                }
            }
        }
        if (EventsClass.ApplyNormalTimeMid)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeMid && isAnimationPlaying)
            {
                isAnimationPlaying = false;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(false);
                }
            }
        }
        if (EventsClass.ApplyNormalTimeEnd)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeEnd && isAnimationPlaying)
            {
                isAnimationPlaying = false;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(false);
                }
            }
        }
    }

    //Animator Parameters
    private void AnimationStateHandle(int i)
    {
        //Bools
        for (int b = 0; b < AnimatorParametersClass[i].Bools.Length; b++)
        {
            myAnimator.SetBool(AnimatorParametersClass[i].Bools[b], AnimatorParametersClass[i].IsOn);
        }

        //Floats
        for (int f = 0; f < AnimatorParametersClass[i].Floats.Length; f++)
        {
            myAnimator.SetFloat(AnimatorParametersClass[i].Floats[f], AnimatorParametersClass[i].FloatValue);
        }

        //Ints
        for (int b = 0; b < AnimatorParametersClass[i].Ints.Length; b++)
        {
            myAnimator.SetInteger(AnimatorParametersClass[i].Ints[b], AnimatorParametersClass[i].IntValue);
        }
    }
    /// <summary>
    /// Same thresholds as UpdateHandleEvent but without the once-per-entry flag, so Start can show
    /// again after Mid or End hides.
    /// </summary>
    private void UpdateHandlerAnimatorParameters(AnimatorStateInfo stateInfo)
    {
        if (EventsClass.ApplyNormalTimeStart)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeStart && !isAnimationPlaying)
            {
                isAnimationPlaying = true;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(true);
                }
            }
        }
        if (EventsClass.ApplyNormalTimeMid)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeMid && isAnimationPlaying)
            {
                isAnimationPlaying = false;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(false);
                }
            }
        }
        if (EventsClass.ApplyNormalTimeEnd)
        {
            if (stateInfo.normalizedTime > EventsClass.NormalTimeEnd && isAnimationPlaying)
            {
                isAnimationPlaying = false;
                if (objectHandlerScript)
                {
                    objectHandlerScript.FncHideDestroyObjsAtAnimation(false);
                }
            }
        }
    }

    /// <summary>
    /// When the timer elapses it is re-armed, then a random clip or the next array clip plays.
    /// PlayNextSoundInArray may set it back to 0 to end PlayFullArrayOnce.
    /// </summary>
    private void CustomTimer()
    {
        if (timerSoundLife > 0)
        {
            timerSoundLife -= Time.deltaTime;
            if (timerSoundLife <= 0)
            {
                timerSoundLife = SoundsClass.SingleSoundLifeTime;

                if (SoundsClass.SoundPlayOption == ClassSounds.EnumSoundPlayOptions.PlayRandomSound)
                {
                    PlayRandomSound();
                }
                else
                {
                    PlayNextSoundInArray();
                }
            }
        }
    }
}
