// Stand-in for the MEC (More Effective Coroutines) asset's Timing class, which can't be had here.
// A coroutine is an IEnumerator<float>; each value it yields is the number of seconds of scaled game
// time to wait (WaitForSeconds returns its argument; WaitForOneFrame is negative infinity, so is any
// value <= 0: the coroutine resumes on the next frame). RunCoroutine runs the first step at once;
// later steps run in HostUpdate, once per frame after Update. Coroutines belong to no object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public static class Timing
    {
        sealed class Routine
        {
            public IEnumerator<float> body;
            public double resumeAt;
            public int yieldFrame;
        }

        static readonly List<Routine> s_Routines = new List<Routine>();

        public const float WaitForOneFrame = float.NegativeInfinity;

        public static float WaitForSeconds(float waitTime)
        {
            return waitTime;
        }

        public static void RunCoroutine(IEnumerator<float> coroutine)
        {
            Routine r = new Routine();
            r.body = coroutine;
            s_Routines.Add(r);
            Advance(r);
        }

        // Runs the coroutine to its next yield and records when it may resume; drops it when it ends or
        // throws (the exception is logged, as MEC does).
        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                s_Routines.Remove(r);
                return;
            }
            r.yieldFrame = Time.frameCount;
            r.resumeAt = Time.s_Time + r.body.Current;
        }

        // Called by the host's frame loop after Update: resumes each coroutine whose wait is over
        // (never on the frame it yielded).
        internal static void HostUpdate()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.yieldFrame < Time.frameCount && Time.s_Time >= r.resumeAt - 1e-6 && s_Routines.Contains(r))
                {
                    Advance(r);
                }
            }
        }

        internal static void HostReset()
        {
            s_Routines.Clear();
        }
    }
}
