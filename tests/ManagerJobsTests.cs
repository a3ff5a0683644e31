/*
 * Drives the timer, pool, show/hide and self-removal components by building objects in a fresh
 * world, stepping simulated time through Host and checking state at chosen moments. The base class
 * resets the world before each test, so nothing built here carries over. Time.timeScale is
 * switched inside tests to tell the game-time clock from the real-time one, so the order of scale
 * changes and Run calls fixes every expected count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared managers and small components: timers, the pool, EnableDisableGos and ObjectDestroyer.
/// </summary>
public class ManagerJobsTests : WorldTest
{
    [Fact]
    public void ScaledTimerWaitsForGameTimeWhileUnscaledTimerRunsPaused()
    {
        // The scaled timer adds 1 and the unscaled one adds 10, so a final value of 11 shows each
        // callback fired exactly once.
        int calls = 0;
        TimerManager timer = TimerManager.Instance;
        timer.FncCustomScaledTimer(() => calls++, 1f);
        // With the scale at 0, game time stands still, so two real seconds must not fire a timer
        // waiting one scaled second.
        Time.timeScale = 0;
        Host.Run(2f);
        Assert.Equal(0, calls);

        Time.timeScale = 1;
        // 0.5 s is still under the 1 s delay; the next 0.6 s brings the total to 1.1 s, so the
        // callback fires once.
        Host.Run(0.5f);
        Assert.Equal(0, calls);
        Host.Run(0.6f);
        Assert.Equal(1, calls);

        // Started before the scale drops to 0; 0.6 real seconds pass its 0.5 s delay, taking calls
        // from 1 to 11.
        timer.FncCustomUnScaledTimer(() => calls += 10, 0.5f);
        Time.timeScale = 0;
        Host.Run(0.6f);
        Assert.Equal(11, calls);
    }

    [Fact]
    public void PoolHandsOutInactiveCopiesRefillsDestroyedSlotsAndGrowsOnlyWhenAllowed()
    {
        GameObject prefab = Host.Prefab("Bullet");
        GameObject holder = null;
        PoolingManager pool = null;
        Host.Build(() =>
        {
            holder = new GameObject("Holder");
            pool = new GameObject("Pool").AddComponent<PoolingManager>();
            // Both entries share one prefab: entry 0 keeps 2 fixed copies, entry 1 starts with 1,
            // may grow and is handed an empty list.
            pool.ObjectsPool = new[]
            {
                new PoolingManager.ObjectsToPool { ObjectToPool = prefab, PoolAmount = 2, ParentingObject = holder.transform },
                new PoolingManager.ObjectsToPool { ObjectToPool = prefab, PoolAmount = 1, ParentingObject = holder.transform, CanGrow = true, PooledObjects = new List<GameObject>() },
            };
        });
        // One frame lets the pool fill: 2 + 1 = 3 children under the holder, all inactive.
        Host.Step(0.02f);
        Assert.Equal(3, holder.transform.childCount);
        for (int i = 0; i < holder.transform.childCount; i++)
        {
            Assert.False(holder.transform.GetChild(i).gameObject.activeSelf);
        }

        // A request returns an inactive copy without activating it; activating it is what claims
        // it, so the second request gets the other copy and the third gets null because entry 0
        // may not grow.
        GameObject first = pool.FncGetPooledObject(0);
        Assert.False(first.activeSelf);
        first.SetActive(true);
        GameObject second = pool.FncGetPooledObject(0);
        Assert.NotSame(first, second);
        second.SetActive(true);
        Assert.Null(pool.FncGetPooledObject(0));

        // Unity applies Destroy at the end of the frame, so a step is needed before the pool can
        // be seen to refill the slot under the same parent.
        Object.Destroy(first);
        Host.Step(0.02f);
        GameObject refill = pool.FncGetPooledObject(0);
        Assert.True(refill);
        Assert.Same(holder.transform, refill.transform.parent);

        // Entry 1's only copy is now active, so the next request must create one more, leaving 2
        // in its list.
        pool.FncGetPooledObject(1).SetActive(true);
        Assert.True(pool.FncGetPooledObject(1));
        Assert.Equal(2, pool.ObjectsPool[1].PooledObjects.Count);
    }

    [Fact]
    public void EnableDisableGosActsAtItsPointAndWaitsForItsDelay()
    {
        // show starts hidden and hide visible, so each change at the delayed point can be seen.
        GameObject show = null, hide = null, shownAtStart = null;
        EnableDisableGos delayed = null;
        Host.Build(() =>
        {
            show = new GameObject("Show");
            show.SetActive(false);
            hide = new GameObject("Hide");
            shownAtStart = new GameObject("ShownAtStart");
            shownAtStart.SetActive(false);

            EnableDisableGos atStart = new GameObject("AtStart").AddComponent<EnableDisableGos>();
            atStart.EnumEnableDisablePoint = EnumEnableDisablePoints.Start;
            atStart.ClsEnableDisableGos = new ClassEnableDisableGos { ShowGos = new[] { shownAtStart }, HideGos = new GameObject[0] };

            // Acts when the component is disabled and waits TimeActionDelay (1 s) before showing
            // and hiding.
            delayed = new GameObject("Delayed").AddComponent<EnableDisableGos>();
            delayed.EnumEnableDisablePoint = EnumEnableDisablePoints.OnDisable;
            delayed.ClsEnableDisableGos = new ClassEnableDisableGos { ShowGos = new[] { show }, HideGos = new[] { hide } };
            delayed.TimeActionDelay = 1;
        });
        // A single step runs Start, so the at-start component has already shown its object while
        // show is untouched.
        Host.Step(0.1f);
        Assert.True(shownAtStart.activeSelf);
        Assert.False(show.activeSelf);

        // Disabling starts the 1 s delay: at 0.5 s nothing has changed, at 1.1 s show is on and
        // hide is off.
        delayed.enabled = false;
        Host.Run(0.5f);
        Assert.False(show.activeSelf);
        Assert.True(hide.activeSelf);
        Host.Run(0.6f);
        Assert.True(show.activeSelf);
        Assert.False(hide.activeSelf);
    }

    [Fact]
    public void ObjectDestroyerHidesOrDestroysAfterItsLifeTimeAndRestartsWhenEnabled()
    {
        // hider keeps the default destroy method, which these asserts show deactivates it, and
        // runs on real time; destroyer keeps the default timer and removes its object.
        ObjectDestroyer hider = null, destroyer = null;
        Host.Build(() =>
        {
            hider = new GameObject("Hider").AddComponent<ObjectDestroyer>();
            hider.TimerType = ObjectDestroyer.TimerTypes.Unscaled;
            destroyer = new GameObject("Destroyer").AddComponent<ObjectDestroyer>();
            destroyer.DestroyMethod = ObjectDestroyer.DestroyMethods.Destroy;
        });
        // With game time frozen, 1.2 real seconds deactivate only the unscaled hider, while the
        // destroyer still exists.
        Time.timeScale = 0;
        Host.Run(1.2f);
        Assert.False(hider.gameObject.activeSelf);
        Assert.True(destroyer);

        // Re-activating restarts the hider's countdown: still active 0.5 s later, inactive by 1.2
        // s, and by then 1.2 game seconds have also removed the destroyer.
        hider.gameObject.SetActive(true);
        Time.timeScale = 1;
        Host.Run(0.5f);
        Assert.True(hider.gameObject.activeSelf);
        Host.Run(0.7f);
        Assert.False(hider.gameObject.activeSelf);
        Assert.False(destroyer);
    }
}
