// Stand-in for Unity's legacy Animation component (no clips are played): CrossFade and PlayQueued only
// record the clip names asked for, so the host can read them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// <summary>Host side: clip names passed to CrossFade, in call order.</summary>
        [NonSerialized] public readonly List<string> HostPlayed = new List<string>();

        /// <summary>Host side: clip names passed to PlayQueued, in call order.</summary>
        [NonSerialized] public readonly List<string> HostQueued = new List<string>();

        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            HostPlayed.Add(animation);
        }

        public void PlayQueued(string animation)
        {
            HostQueued.Add(animation);
        }
    }
}
