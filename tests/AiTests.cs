/*
 * Exercises the enemy, NPC, animal, spawner, pooler and taxi-fare components by building small
 * scenes inside Host.Build, then advancing time with Host.Step (one frame) or Host.Run (a span of
 * seconds) and checking transforms, animator parameters, NavMeshAgent state, names and tags. The
 * static helpers build the shared pieces: plain objects, routes whose child order is the point
 * order, configured enemies, NPCs and animals, and ground colliders on chosen layers. Most tests
 * build first and then call Mission, so the frames before it run with no mission started; a few
 * check that quiet phase on purpose. Visits turns movement along a route into a comma-separated
 * string of point indices, which can be compared with a literal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// Enemies, NPCs, animals, spawners and the taxi fare, built as a scene would hold them.
/// </summary>
public class AiTests : WorldTest
{
    /// <summary>
    /// One frame at 60 frames per second. Visits' cap of 1800 frames is therefore 30 simulated
    /// seconds.
    /// </summary>
    const float Frame = 1f / 60f;

    /// <summary>
    /// Parents the object before placing it, so the position given is the world position whatever
    /// the parent is. `if (parent)` uses Unity's object-to-bool test, so a null parent leaves the
    /// object at the root. The tag is only written when one is passed.
    /// </summary>
    static GameObject Go(string name, Vector3 pos, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent;
        go.transform.position = pos;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Makes one "Point" child per argument, in argument order, so child index i is point i. Visits
    /// reports these indices. Several tests also reuse this helper as a plain holder of positioned
    /// children, for example the cover points.
    /// </summary>
    static Transform Route(params Vector3[] points)
    {
        var route = Go("Route", Vector3.zero).transform;
        foreach (var p in points) Go("Point", p, route);
        return route;
    }

    /// <summary>
    /// Creates an object tagged GameController carrying HashIds. The enemy and NPC tests build it
    /// before anything else.
    /// </summary>
    static void Controller() => Go("GameController", Vector3.zero, null, "GameController").AddComponent<HashIds>();

    /// <summary>
    /// Flags the mission as started on the shared ScManager instance. Behaviour that waits for a
    /// mission starts only after this call.
    /// </summary>
    static void Mission() => ScManager.Instance.IsMissionStarted = true;

    /// <summary>
    /// Horizontal distance, with height ignored. For example, (3, 5, 4) gives 5.
    /// </summary>
    static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;

    /// <summary>
    /// Angle in degrees between t.forward and the level direction to `at`. Only the direction's y
    /// is zeroed, not forward's, so a pitched transform also adds to the angle. Tests treat under 5
    /// degrees as facing the point.
    /// </summary>
    static float Facing(Transform t, Vector3 at) => Vector3.Angle(t.forward, new Vector3(at.x - t.position.x, 0, at.z - t.position.z));

    /// <summary>
    /// The enemy gets a Rigidbody with gravity off (kinematic on request) and an Animator. Its
    /// "Eye" child, 1.5 units up and holding EnemyEyeSight, is its first child, so GetChild(0)
    /// reaches it. Walk and run speeds are both set to 300 by the chained assignment.
    /// </summary>
    static EnemyAi Enemy(Vector3 pos, EnemyAi.EnemyTypes type, Transform route, bool kinematic = false)
    {
        var go = Go("Enemy", pos);
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = kinematic;
        go.AddComponent<Animator>();
        Go("Eye", pos + new Vector3(0, 1.5f, 0), go.transform).AddComponent<EnemyEyeSight>();
        var ai = go.AddComponent<EnemyAi>();
        ai.EnumEnemyType = type;
        ai.Route = route;
        ai.WalkSpeed = ai.RunSpeed = 300;
        return ai;
    }

    /// <summary>
    /// An NPC is a NavMeshAgent plus NpcAi, with walk speed 6 and rotate speed 600. Tests change
    /// these afterwards where they need to.
    /// </summary>
    static NpcAi Npc(Vector3 pos, NpcAi.EnemyTypes type, Transform route)
    {
        var go = Go("Npc", pos);
        go.AddComponent<NavMeshAgent>();
        var ai = go.AddComponent<NpcAi>();
        ai.EnumEnemyType = type;
        ai.Route = route;
        ai.WalkSpeed = 6;
        ai.RotateSpeed = 600;
        return ai;
    }

    /// <summary>
    /// A prefab-side deer, not a scene object, with agent, animator and an AnimalAi that targets
    /// the "Player" tag. The spawner and pooler tests hand it over as the ReferenceObject they copy
    /// from.
    /// </summary>
    static GameObject Deer()
    {
        var deer = Host.Prefab("Deer");
        deer.AddComponent<NavMeshAgent>();
        deer.AddComponent<Animator>();
        deer.AddComponent<AnimalAi>().ClsData.TargetTags = new[] { "Player" };
        return deer;
    }

    /// <summary>
    /// The same animal setup as Deer, but built directly in the scene at pos.
    /// </summary>
    static AnimalAi Animal(Vector3 pos)
    {
        var go = Go("Animal", pos);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        var ai = go.AddComponent<AnimalAi>();
        ai.ClsData.TargetTags = new[] { "Player" };
        return ai;
    }

    /// <summary>
    /// A box 1 unit thick whose centre is 0.5 below y, so its top face sits exactly at y. It spans
    /// `width` along x centred on x, and 400 along z. Layer 8 is the default, matched by the masks
    /// `1 &lt;&lt; 8`. For example, Ground(9, 2, 50, 100) makes a layer-9 slab topped at y 2,
    /// covering x from 0 to 100.
    /// </summary>
    static GameObject Ground(int layer = 8, float y = 0, float x = 0, float width = 400)
    {
        var ground = Go("Ground", new Vector3(x, y - 0.5f, 0));
        ground.layer = layer;
        ground.AddComponent<BoxCollider>().size = new Vector3(width, 1, 400);
        return ground;
    }

    /// <summary>
    /// Steps one frame at a time until `count` indices are recorded or 1800 frames pass. After each
    /// frame it records any route point within 2.5 units horizontally. An index equal to the last
    /// one recorded is skipped, so lingering at a point counts once. For a three-point route,
    /// looping gives "0,1,2,0,1,2" and reversing gives "0,1,2,1,0,1". Running out of frames returns
    /// a shorter string, which then fails the comparison.
    /// </summary>
    static string Visits(Transform mover, Transform route, int count)
    {
        var seq = new List<int>();
        for (int f = 0; f < 1800 && seq.Count < count; f++)
        {
            Host.Step(Frame);
            for (int i = 0; i < route.childCount; i++)
                if (Flat(route.GetChild(i).position - mover.position) < 2.5f && (seq.Count == 0 || seq[seq.Count - 1] != i)) seq.Add(i);
        }
        return string.Join(",", seq);
    }

    // ---------- EnemyAi and NpcAi routes ----------

    [Theory]
    [InlineData(false, false, "0,1,2,0,1,2")]
    [InlineData(false, true, "0,1,2,1,0,1")]
    [InlineData(true, false, "0,1,2,0,1,2")]
    [InlineData(true, true, "0,1,2,1,0,1")]
    public void Route_LoopWrapsAndReverseTurnsAtBothEnds(bool npc, bool reverse, string expected)
    {
        Transform mover = null, route = null;
        Host.Build(() =>
        {
            Controller();
            // The player stands 100 units from a route whose farthest point is under 9 units from
            // the origin.
            Go("Player", new Vector3(0, 0, 100), null, "Player");
            // Consecutive points are 6 apart, and the first and last are about 8.5 apart, so no
            // two 2.5-unit capture circles overlap. Each recorded index is therefore unambiguous.
            route = Route(Vector3.zero, new Vector3(6, 0, 0), new Vector3(6, 0, 6));
            if (npc)
            {
                var ai = Npc(Vector3.zero, NpcAi.EnemyTypes.Patrol, route);
                ai.EnumRouteFollowMethod = reverse ? NpcAi.RouteFollowMethods.Reverse : NpcAi.RouteFollowMethods.Loop;
                mover = ai.transform;
            }
            else
            {
                var ai = Enemy(Vector3.zero, EnemyAi.EnemyTypes.Patrol, route);
                ai.EnumRouteFollowMethod = reverse ? EnemyAi.RouteFollowMethods.Reverse : EnemyAi.RouteFollowMethods.Loop;
                mover = ai.transform;
            }
        });
        // Mission is set only after Build, so movement begins with the first frame Visits steps.
        Mission();
        Assert.Equal(expected, Visits(mover, route, 6));
    }

    // ---------- EnemyAi ----------

    [Fact]
    public void Enemy_SeesPlayerInItsTrigger_TurnsAlertStationaryFacesAndShoots_ResetMakesItCasual()
    {
        EnemyAi ai = null;
        GameObject player = null;
        Host.Build(() =>
        {
            Controller();
            // At x 30 the player starts well outside the 10-unit sight trigger added below.
            player = Go("Player", new Vector3(30, 0, 0), null, "Player");
            player.AddComponent<BoxCollider>();
            player.AddComponent<Rigidbody>().useGravity = false;
            // The enemy is kinematic, and its two-point route runs behind it along negative z.
            ai = Enemy(Vector3.zero, EnemyAi.EnemyTypes.Patrol, Route(new Vector3(0, 0, -6), new Vector3(0, 0, -12)), true);
            // Child 0 is the "Eye" made by Enemy, so the trigger sphere is centred 1.5 units above
            // the enemy.
            var sight = ai.transform.GetChild(0).gameObject.AddComponent<SphereCollider>();
            sight.isTrigger = true;
            sight.radius = 10;
            // It could take cover, but the scene has no cover points, so it holds its ground.
            ai.CanCover = true;
        });
        // The player is reported in sight before any mission. The next frame must leave the enemy
        // Casual.
        ai.FncPlayerInSight();
        Host.Step(Frame);
        Assert.Equal(EnemyAi.EnemyStates.Casual, ai.EnumEnemyState); // no mission yet

        Mission();
        // At 6 units the player is inside the radius-10 trigger. Within 0.8 s the enemy is
        // expected to be Alert, switched to Stationary, and turned to within 5 degrees of the
        // player.
        player.transform.position = new Vector3(6, 0, 0);
        Host.Run(0.8f);
        Assert.Equal(EnemyAi.EnemyStates.Alert, ai.EnumEnemyState);
        Assert.Equal(EnemyAi.EnemyTypes.Stationary, ai.EnumEnemyType);
        Assert.True(Facing(ai.transform, player.transform.position) < 5);

        // After four more seconds, either animator flag is accepted, since both count as engaging.
        Host.Run(4f);
        var animator = ai.GetComponent<Animator>();
        Assert.True(animator.GetBool("Crouching") || animator.GetBool("Shooting"));

        // The enemy is moved off its start first, so the reset has to restore the origin and
        // identity rotation rather than leave things as they are.
        ai.transform.position = new Vector3(3, 0, 3);
        ai.FncResetEnemy();
        Assert.Equal(EnemyAi.EnemyStates.Casual, ai.EnumEnemyState);
        Assert.Equal(Vector3.zero, ai.transform.position);
        Assert.Equal(Quaternion.identity, ai.transform.rotation);
    }

    [Fact]
    public void Enemy_Casual_OnlyInMission_StationaryTurnsInPlace_RandomPatrolWanders()
    {
        EnemyAi still = null, wanderer = null;
        Host.Build(() =>
        {
            Controller();
            Go("Player", new Vector3(0, 0, 100), null, "Player");
            still = Enemy(new Vector3(0, 0, 0), EnemyAi.EnemyTypes.Stationary, null, true);
            wanderer = Enemy(new Vector3(20, 0, 0), EnemyAi.EnemyTypes.RandomPatrol, null);
            // The wanderer's speeds are lowered from Enemy's 300 to 100.
            wanderer.WalkSpeed = wanderer.RunSpeed = 100;
        });
        // One second with no mission: the Stationary enemy must not rotate and the RandomPatrol
        // one must not move.
        Host.Run(1f);
        Assert.Equal(Quaternion.identity, still.transform.rotation);
        Assert.Equal(new Vector3(20, 0, 0), wanderer.transform.position);

        Mission();
        // Twenty seconds into the mission, the Stationary enemy has turned but stayed at the
        // origin, and the wanderer has moved more than 1 unit horizontally.
        Host.Run(20f);
        Assert.Equal(Vector3.zero, still.transform.position);
        Assert.NotEqual(Quaternion.identity, still.transform.rotation);
        Assert.True(Flat(wanderer.transform.position - new Vector3(20, 0, 0)) > 1);
    }

    [Fact]
    public void Enemy_WithController_FallsOffTheGround_EachFallFromRest()
    {
        EnemyAi ai = null;
        GameObject ground = null;
        Host.Build(() =>
        {
            Controller();
            Go("Player", new Vector3(0, 0, 100), null, "Player");
            ai = Enemy(Vector3.zero, EnemyAi.EnemyTypes.Stationary, null, true);
            // The CharacterController's centre is raised 1 unit. The ground's top face is at y 0,
            // where the enemy stands.
            ai.gameObject.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            ground = Ground();
        });
        Mission();
        // Two identical falls. The second must also drop exactly 0.075 on its first frame, so no
        // downward speed may carry over from the earlier fall.
        for (int i = 0; i < 2; i++)
        {
            Host.Run(0.5f);
            Assert.Equal(0, ai.transform.position.y);
            // First frame of a fall: 90 * (1/60) per second, moved at ForwardMoveSpeed 3 for 1/60 s.
            ground.SetActive(false);
            Host.Step(Frame);
            Assert.Equal(-0.075f, ai.transform.position.y, 4);
            Host.Run(0.5f);
            // The position is reset before the ground returns, so each round starts standing at
            // rest on the ground.
            ai.transform.position = Vector3.zero;
            ground.SetActive(true);
        }
    }

    [Fact]
    public void Enemy_Hybrid_PausesThreeToNineSecondsAtAPoint()
    {
        EnemyAi ai = null;
        Host.Build(() =>
        {
            Controller();
            Go("Player", new Vector3(0, 0, 100), null, "Player");
            // The route's first point is the enemy's own position, so it starts at a point and
            // pauses there.
            ai = Enemy(Vector3.zero, EnemyAi.EnemyTypes.Hybrid, Route(Vector3.zero, new Vector3(6, 0, 0)));
        });
        Mission();
        // Two frames run before counting. `paused` starts at one Frame, and the loop adds a Frame
        // for each further Idle frame, up to a 12 s cap. The upper bound of 9.1 leaves a tenth of
        // a second of slack for this frame-rounded count.
        Host.Step(Frame);
        Host.Step(Frame);
        float paused = Frame;
        while (ai.EnumEnemyAnimState == EnemyAi.EnemyAnimStates.Idle && paused < 12)
        {
            Host.Step(Frame);
            paused += Frame;
        }
        Assert.InRange(paused, 3f, 9.1f);
        Assert.Equal(EnemyAi.EnemyAnimStates.Walk, ai.EnumEnemyAnimState);
    }

    [Fact]
    public void Enemy_CanCover_TurnsStationaryNearTheNearestCoverPoint()
    {
        EnemyAi ai = null;
        Host.Build(() =>
        {
            Controller();
            Go("Player", new Vector3(0, 0, 30), null, "Player");
            // The far cover is 20 units away; the near one is about 5.02 units away at (5, 0,
            // 0.5).
            Go("FarCover", new Vector3(-20, 0, 0), null, "CoverPoint");
            Go("NearCover", new Vector3(5, 0, 0.5f), null, "CoverPoint");
            ai = Enemy(Vector3.zero, EnemyAi.EnemyTypes.Patrol, Route(Vector3.zero, new Vector3(0, 0, -8)));
            ai.CanCover = true;
        });
        Mission();
        // Sight is reported directly, so no trigger or eye setup is needed.
        ai.FncPlayerInSight();
        Host.Run(1f);
        Assert.Equal(EnemyAi.EnemyTypes.Stationary, ai.EnumEnemyType);
        // After 1 s the enemy is expected to be Stationary within 2 units of the near cover, not
        // the far one.
        Assert.True(Flat(ai.transform.position - new Vector3(5, 0, 0.5f)) < 2);
        Host.Run(4f);
        var animator = ai.GetComponent<Animator>();
        Assert.True(animator.GetBool("Crouching") || animator.GetBool("Shooting"));
    }

    // ---------- NpcAi ----------

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Npc_PlayerDetected_StationaryFacingTarget_OrReadyOnReachingNextPoint(bool mustReach)
    {
        NpcAi ai = null;
        GameObject target = null;
        Host.Build(() =>
        {
            Controller();
            target = Go("Player", new Vector3(0, 0, -10), null, "Player");
            ai = Npc(Vector3.zero, NpcAi.EnemyTypes.Patrol, Route(Vector3.zero, new Vector3(10, 0, 0)));
            // The target is assigned directly instead of being found by tag.
            ai.Target = target.transform;
            ai.WalkSpeed = 4;
            ai.MustReachDestinationPoint = mustReach;
        });
        Mission();
        // At walk speed 4, 0.6 s covers about 2.4 of the 10 units toward the second point.
        Host.Run(0.6f);
        // U is held for exactly one frame, then released, so it cannot stay down into later steps.
        Input.SetKey(KeyCode.U, true);
        Host.Step(Frame);
        Input.SetKey(KeyCode.U, false);
        Assert.True(ai.IsPlayerDetected);
        // Without MustReachDestinationPoint the NPC is ready at once. With it, readiness waits
        // until the next point is reached.
        Assert.Equal(!mustReach, ai.IsReadyForAttack);
        var pos = ai.transform.position;
        // 2.5 s is enough for the remaining ~7.6 units at speed 4 (about 1.9 s). The mustReach NPC
        // is therefore ready but still Casual. The other must not have moved from `pos` and must
        // face the target.
        Host.Run(2.5f);
        if (mustReach)
        {
            Assert.Equal(NpcAi.EnemyStates.Casual, ai.EnumEnemyState);
            Assert.True(ai.IsReadyForAttack);
        }
        else
        {
            Assert.Equal(NpcAi.EnemyStates.Alert, ai.EnumEnemyState);
            Assert.Equal(NpcAi.EnemyTypes.Stationary, ai.EnumEnemyType);
            Assert.Equal(pos, ai.transform.position);
            Assert.True(Facing(ai.transform, target.transform.position) < 5);
        }
    }

    [Fact]
    public void Npc_AlertWithCover_TurnsToCoverPointsInTurn()
    {
        NpcAi ai = null;
        Transform covers = null;
        Host.Build(() =>
        {
            Controller();
            // Three cover points at +x, +z and -x, each 10 units from the origin.
            covers = Route(new Vector3(10, 0, 0), new Vector3(0, 0, 10), new Vector3(-10, 0, 0));
            ai = Npc(Vector3.zero, NpcAi.EnemyTypes.Stationary, null);
            ai.EnumEnemyState = NpcAi.EnemyStates.Alert;
            ai.CanCover = true;
            // State and cover holder are set directly, with no target or route involved.
            ai.CoverPointsHolder = covers;
        });
        Mission();
        // Starting 0.25 s in, the NPC is checked every 0.5 s to face cover points 1, 2, 0 and then
        // 1 again. It must stay at the origin throughout.
        Host.Run(0.25f);
        foreach (int i in new[] { 1, 2, 0, 1 })
        {
            Assert.True(Facing(ai.transform, covers.GetChild(i).position) < 5, "cover " + i);
            Host.Run(0.5f);
        }
        Assert.Equal(Vector3.zero, ai.transform.position);
    }

    [Fact]
    public void Npc_PatrolWithoutRoute_WandersWithinRangeOfStart()
    {
        NpcAi ai = null;
        var start = new Vector3(50, 0, 50);
        Host.Build(() =>
        {
            Controller();
            ai = Npc(start, NpcAi.EnemyTypes.Patrol, null);
            // The range is checked per axis below, so the NPC must stay within a 10-by-10 square
            // around its start. The 0.01 allows for rounding.
            ai.RandomPatrolRange = 5;
            ai.ThinkingTime = new Vector2(0.5f, 1f);
        });
        Mission();
        float farthest = 0;
        // 600 frames is 10 s. The NPC must also get more than 2 units from its start at least
        // once, so it cannot pass by standing still.
        for (int f = 0; f < 600; f++)
        {
            Host.Step(Frame);
            var d = ai.transform.position - start;
            Assert.True(Mathf.Abs(d.x) <= 5.01f && Mathf.Abs(d.z) <= 5.01f);
            farthest = Mathf.Max(farthest, Flat(d));
        }
        Assert.True(farthest > 2);
    }

    // ---------- AnimalAi ----------

    [Theory]
    [InlineData(1f, 0, true, true, false)]     // attack range: stands and attacks
    [InlineData(10f, 2, false, true, true)]    // hunt range: runs at the target
    [InlineData(19f, 0, false, true, false)]   // sense range: turns to it
    [InlineData(100f, 1, false, true, true)]   // active range: wanders
    [InlineData(200f, 0, false, false, false)] // beyond: the agent sleeps
    public void Animal_DistanceBands(float dist, int state, bool attack, bool agentOn, bool moves)
    {
        AnimalAi ai = null;
        // The animal is placed `dist` along z from the player at (100, 0, 100), with its spawner
        // at the same spot. Each data row pairs a distance with the animator State, Attack flag,
        // agent enabled flag and whether it moved over 0.2 units in 0.5 s.
        var pos = new Vector3(100, 0, 100 + dist);
        Host.Build(() =>
        {
            Go("Player", new Vector3(100, 0, 100), null, "Player");
            var spawner = Go("Spawner", pos).AddComponent<NpcSpawner>();
            spawner.SpawnRadius = 30;
            ai = Animal(pos);
        });
        Host.Run(0.5f);
        var animator = ai.GetComponent<Animator>();
        Assert.Equal(state, animator.GetInteger("State"));
        Assert.Equal(attack, animator.GetBool("Attack"));
        Assert.Equal(agentOn, ai.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(moves, Flat(ai.transform.position - pos) > 0.2f);
    }

    [Fact]
    public void Animal_Attacks_PrintsDebug_Retargets_DiesAndRespawnsAfterDelay()
    {
        AnimalAi ai = null;
        GameObject far = null;
        // The player stands 1 unit from the animal, the distance the band test treats as attack
        // range.
        var pos = new Vector3(0, 0, 1);
        Host.Build(() =>
        {
            Go("Player", Vector3.zero, null, "Player");
            far = Go("Far", new Vector3(300, 0, 0));
            // Ground outside its empty travel mask: its travel point stays where it is drawn.
            Ground(9, -1);
            Go("Spawner", new Vector3(0, 0, 3)).AddComponent<NpcSpawner>();
            ai = Animal(pos);
            ai.gameObject.AddComponent<ObjectHandler>();
            ai.RespawnDelay = 2;
            ai.IsDebug = true;
        });
        // Console output is captured for exactly one frame. It is restored in `finally`, so a
        // throw from Step cannot leave later output redirected.
        var log = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try { Host.Step(Frame); }
        finally { System.Console.SetOut(console); }
        var animator = ai.GetComponent<Animator>();
        var agent = ai.GetComponent<NavMeshAgent>();
        Assert.True(animator.GetBool("Attack"));
        Assert.Contains("AnimalAi_cs.AttackTarget()", log.ToString());

        // Retargeting to an object 300 units away must switch the agent off on the next frame,
        // matching the sleep band beyond 200 units.
        ai.FncTargetChanged(far.transform);
        Host.Step(Frame);
        Assert.False(agent.enabled);

        // The animal is moved off its start before being killed, so the respawn has to return it
        // to `pos`.
        ai.transform.position = new Vector3(5, 0, 5);
        ai.IsAlive = false;
        Host.Step(Frame);
        Assert.Equal(-1, animator.GetInteger("State"));
        Assert.False(agent.enabled);
        // Kill frame plus 1.8 s is still under the 2 s RespawnDelay. The extra 0.4 s takes it
        // past, so it must be alive again with State 0 at its starting position.
        Host.Run(1.8f);
        Assert.False(ai.IsAlive);
        Host.Run(0.4f);
        Assert.True(ai.IsAlive);
        Assert.Equal(0, animator.GetInteger("State"));
        Assert.Equal(pos, ai.transform.position);
    }

    // ---------- AiTrackingBot ----------

    [Fact]
    public void Bot_ChasesTarget_OrElseTheGivenPoint()
    {
        AiTrackingBot bot = null;
        Host.Build(() =>
        {
            var target = Go("Target", new Vector3(10, 0, 0));
            var go = Go("Bot", Vector3.zero);
            go.AddComponent<NavMeshAgent>();
            bot = go.AddComponent<AiTrackingBot>();
            bot.Target = target.transform;
        });
        // The agent's speed is not set here. The test expects roughly 2 units of travel toward the
        // target at x 10 in one second.
        Host.Run(1f);
        Assert.InRange(bot.transform.position.x, 1.8f, 2.1f);
        bot.Target = null;
        // With the target cleared, the given point is used. From about (2, 0, 0), the point (2, 0,
        // 10) lies straight along z, so z should reach about 2 in another second.
        bot.FncTargetPos(new Vector3(2, 0, 10));
        Host.Run(1f);
        Assert.InRange(bot.transform.position.z, 1.8f, 2.1f);
    }

    // ---------- NpcSpawner ----------

    [Fact]
    public void NpcSpawner_MakesCopiesOnTheGroundUnderHolder_AndRetargetsThem()
    {
        NpcSpawner spawner = null;
        Transform holder = null;
        Host.Build(() =>
        {
            Go("Player", Vector3.zero, null, "Player");
            Ground();
            holder = Go("Animals", Vector3.zero).transform;
            // The spawner hangs 5 units above the layer-8 ground, and its mask matches that layer.
            // Copies must therefore be dropped to y 0, within the 10-unit radius.
            spawner = Go("Spawner", new Vector3(0, 5, 0)).AddComponent<NpcSpawner>();
            spawner.SpawnRadius = 10;
            spawner.SpawnLayerMask = 1 << 8;
            spawner.PoolObjects = new[] { new NpcSpawner.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 3, HolderParent = holder } };
        });
        Host.Step(Frame);
        Assert.Equal(3, holder.childCount);
        Assert.Equal(3, spawner.ListAnimalAi.Count);
        foreach (var ai in spawner.ListAnimalAi)
        {
            Assert.Same(holder, ai.transform.parent);
            Assert.Equal(0, ai.transform.position.y, 3);
            Assert.True(Flat(ai.transform.position) <= 10);
            Assert.Same(spawner.transform, ai.ClsData.SpawnPoint);
            // Each copy's travel range is expected to equal the spawner's SpawnRadius of 10.
            Assert.Equal(10, ai.ClsSenses.TravelRange);
        }
        // A second frame is needed before the agents are checked on. Moving the player 1000 units
        // away must switch every copy's agent off on the following frame.
        Host.Step(Frame);
        Assert.All(spawner.ListAnimalAi, ai => Assert.True(ai.GetComponent<NavMeshAgent>().enabled));
        spawner.FncPlayerChanged(Go("Far", new Vector3(1000, 0, 0)).transform);
        Host.Step(Frame);
        Assert.All(spawner.ListAnimalAi, ai => Assert.False(ai.GetComponent<NavMeshAgent>().enabled));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NpcSpawner_LayerMaskOn_PlacesOnlyOnMaskedGround(bool maskOn)
    {
        NpcSpawner spawner = null;
        Host.Build(() =>
        {
            Go("Player", new Vector3(0, 0, 500), null, "Player");
            Ground(8);
            // The layer-9 slab, topped at y 2, covers x from 0 to 100 and is outside the spawner's
            // mask.
            Ground(9, 2, 50, 100); // a roof on another layer over the x > 0 half
            spawner = Go("Spawner", new Vector3(0, 5, 0)).AddComponent<NpcSpawner>();
            spawner.SpawnRadius = 10;
            spawner.SpawnLayerMask = 1 << 8;
            spawner.PoolObjects = new[] { new NpcSpawner.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 6, IsLayerMaskOn = maskOn } };
        });
        Host.Step(Frame);
        // No HolderParent is given, so the copies are looked up under the spawner itself.
        var animals = spawner.GetComponentsInChildren<AnimalAi>();
        Assert.Equal(6, animals.Length);
        // With the mask on, all six copies are listed and placed at y 0, away from the roofed
        // half. With it off, none are listed and all stay at the spawner's height of 5.
        Assert.Equal(maskOn ? 6 : 0, spawner.ListAnimalAi.Count);
        foreach (var ai in animals)
        {
            Assert.Equal(maskOn ? 0 : 5, ai.transform.position.y, 3);
            if (maskOn) Assert.True(ai.transform.position.x <= 0);
        }
    }

    [Fact]
    public void NpcSpawner_LayerMaskOn_WithoutMaskedGroundKeepsTheFirstRandomPointAndListsTheCopies()
    {
        NpcSpawner offMask = null, overNothing = null;
        Host.Build(() =>
        {
            Go("Player", new Vector3(0, 0, 500), null, "Player");
            // The only ground is on layer 9, which the mask does not match.
            Ground(9);
            offMask = Go("OffMask", new Vector3(0, 5, 0)).AddComponent<NpcSpawner>();
            // At x 1000 this spawner is beyond the ground's x range of -200 to 200, so nothing
            // lies under it.
            overNothing = Go("OverNothing", new Vector3(1000, 5, 0)).AddComponent<NpcSpawner>();
            foreach (var spawner in new[] { offMask, overNothing })
            {
                spawner.SpawnRadius = 10;
                spawner.SpawnLayerMask = 1 << 8;
                spawner.PoolObjects = new[] { new NpcSpawner.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 2 } };
            }
        });
        Host.Step(Frame);
        foreach (var spawner in new[] { offMask, overNothing })
        {
            Assert.Equal(2, spawner.ListAnimalAi.Count);
            foreach (var ai in spawner.ListAnimalAi)
            {
                Assert.Equal(5, ai.transform.position.y, 3);
                // Both spawners still list their two copies. Each copy stays at y 5, offset
                // horizontally by more than 0.01 and at most 10 from the spawner, i.e. at the
                // random point drawn.
                Assert.True(Flat(ai.transform.position - spawner.transform.position) is > 0.01f and <= 10);
            }
        }
    }

    [Theory]
    [InlineData(NpcSpawner.EnumGizmoShapes.WireCircle)]
    [InlineData(NpcSpawner.EnumGizmoShapes.WireSphere)]
    [InlineData(NpcSpawner.EnumGizmoShapes.WireSquare)]
    [InlineData(NpcSpawner.EnumGizmoShapes.WireCube)]
    public void NpcSpawner_RandomPosLiesInItsShape(NpcSpawner.EnumGizmoShapes shape)
    {
        var pivot = new Vector3(10, 5, 10);
        // The spawner is made outside Build, since only FncSelectRandomPos is exercised.
        var spawner = Go("Spawner", pivot).AddComponent<NpcSpawner>();
        spawner.GizmoShapes = shape;
        spawner.SpawnRadius = 3;
        spawner.SpawnAreaSize = new Vector3(2, 1, 4);
        bool flat = shape == NpcSpawner.EnumGizmoShapes.WireCircle || shape == NpcSpawner.EnumGizmoShapes.WireSquare;
        bool round = shape == NpcSpawner.EnumGizmoShapes.WireCircle || shape == NpcSpawner.EnumGizmoShapes.WireSphere;
        float maxY = 0;
        for (int i = 0; i < 200; i++)
        {
            var d = spawner.FncSelectRandomPos() - pivot;
            maxY = Mathf.Max(maxY, Mathf.Abs(d.y));
            // Round shapes stay within SpawnRadius 3 of the pivot. Box shapes stay within ±2, ±1
            // and ±4, so SpawnAreaSize bounds each axis offset directly.
            if (round) Assert.True(d.magnitude <= 3.001f);
            else Assert.True(Mathf.Abs(d.x) <= 2 && Mathf.Abs(d.y) <= 1 && Mathf.Abs(d.z) <= 4);
        }
        // Flat shapes must give zero height offset in all 200 samples; the other shapes must give
        // a non-zero one at least once.
        Assert.Equal(flat, maxY == 0);
    }

    // ---------- AnimalPooler ----------

    [Fact]
    public void AnimalPooler_PutsCopiesOnTheGroundAtSpawnPoints_ResetAndRetarget()
    {
        AnimalPooler pooler = null;
        Transform holder = null;
        AnimalSpawnPoint box = null, circle = null;
        Host.Build(() =>
        {
            Go("Player", new Vector3(0, 0, 500), null, "Player");
            Ground();
            var points = Go("SpawnPoints", Vector3.zero).transform;
            // The box point draws from its 3-by-3 area but reports SpawnRadius 7 as travel range.
            // AtAPoint checks both.
            box = Go("Box", new Vector3(50, 10, 0), points).AddComponent<AnimalSpawnPoint>();
            box.GizmoShapes = AnimalSpawnPoint.EnumGizmoShapes.WireCube;
            box.SpawnAreaSize = new Vector3(3, 1, 3);
            box.SpawnRadius = 7;
            circle = Go("Circle", new Vector3(-50, 10, 0), points).AddComponent<AnimalSpawnPoint>();
            circle.SpawnRadius = 4;
            holder = Go("Animals", Vector3.zero).transform;
            pooler = Go("Pooler", Vector3.zero).AddComponent<AnimalPooler>();
            pooler.UniversalSpawnPointsHolder = points;
            pooler.UniversalSpawnLayer = 1 << 8;
            pooler.PoolObjects = new[] { new AnimalPooler.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 4, HolderParent = holder },
                new AnimalPooler.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 2, HolderParent = holder, SpawnLayer = 1 << 8 },
                // No ground on this one's layer: its copy is given up, unplaced.
                new AnimalPooler.ClassObjectPooling { ReferenceObject = Deer(), PoolAmount = 1, HolderParent = holder, SpawnLayer = 1 << 10 } };
        });
        Host.Step(Frame);
        // A copy must stand on the ground and carry its spawn point's radius as travel range. It
        // must lie within ±3 on x and z of the box, or within 4 units horizontally of the circle.
        void AtAPoint(AnimalAi ai)
        {
            var p = ai.transform.position;
            Assert.Equal(0, p.y, 3);
            var asp = ai.ClsData.SpawnPoint.GetComponent<AnimalSpawnPoint>();
            Assert.Equal(asp.SpawnRadius, ai.ClsSenses.TravelRange);
            if (asp == box) Assert.True(Mathf.Abs(p.x - 50) <= 3 && Mathf.Abs(p.z) <= 3);
            else Assert.True(Flat(p - circle.transform.position) <= 4);
        }
        Assert.Equal(6, pooler.ListAnimalAi.Count);
        Assert.Equal(6, holder.childCount);
        foreach (var ai in pooler.ListAnimalAi) AtAPoint(ai);

        // The last listed copy is moved far off, then reset. It must land back at one of the spawn
        // points.
        var animal = pooler.ListAnimalAi[5];
        animal.transform.position = new Vector3(0, 0, 100);
        animal.FncResetAnimalAi();
        AtAPoint(animal);

        // The new player is placed 1 unit from the animal, which must attack on the next frame.
        pooler.FncPlayerChanged(Go("Hunter", animal.transform.position + new Vector3(1, 0, 0)).transform);
        Host.Step(Frame);
        Assert.True(animal.GetComponent<Animator>().GetBool("Attack"));
    }

    // ---------- ObjectSpawner and SpawnedObjectsHolder ----------

    [Fact]
    public void ObjectSpawner_MakesOneRandomObjectUnderItself_NeverASecond()
    {
        var prefabs = new[] { Host.Prefab("Tree"), Host.Prefab("Rock") };
        var spawners = new List<ObjectSpawner>();
        Host.Build(() =>
        {
            for (int i = 0; i < 8; i++)
            {
                var s = Go("Spawner", new Vector3(i, 0, 3)).AddComponent<ObjectSpawner>();
                s.ObjectsToSpawn = prefabs;
                spawners.Add(s);
            }
        });
        // Toggling the first spawner off and on before any frame must not give it a second object.
        spawners[0].gameObject.SetActive(false);
        spawners[0].gameObject.SetActive(true);
        Host.Step(Frame);
        Assert.All(spawners, s => Assert.Equal(1, s.transform.childCount));
        Assert.All(spawners, s => Assert.Equal(s.transform.position, s.transform.GetChild(0).position));
        // Both prefab names are expected among the eight picks, so the test depends on the random
        // choices differing.
        Assert.Equal(2, spawners.Select(s => s.transform.GetChild(0).name).Distinct().Count());
    }

    [Fact]
    public void SpawnedObjectsHolder_PicksAtRandom_AndNamesTheLastPick()
    {
        var holder = Go("Holder", Vector3.zero).AddComponent<SpawnedObjectsHolder>();
        // With no list set, the pick is null. With a single entry, that entry is always returned.
        Assert.Null(holder.ObjectToSpawn);
        var a = Host.Prefab("A");
        holder.ObjectsToSpawn = new[] { a };
        Assert.Same(a, holder.ObjectToSpawn);
        holder.ObjectsToSpawn = new[] { a, Host.Prefab("B") };
        var names = new HashSet<string>();
        for (int i = 0; i < 20; i++)
        {
            var pick = holder.ObjectToSpawn;
            // Each read makes a fresh random pick and records its name, so ObjectPrefabName always
            // matches the latest pick.
            Assert.Equal(pick.name, holder.ObjectPrefabName);
            names.Add(pick.name);
        }
        Assert.Equal(2, names.Count);
    }

    // ---------- Taxi fare ----------

    [Fact]
    public void Taxi_FareBoardsRidesAndIsDroppedOff_ThenNewFaresAreChosen()
    {
        var taxiColor = Color.yellow;
        GameObject taxi = null;
        Transform seat = null;
        Host.Build(() =>
        {
            // The taxi is tagged Player and carries the seat a passenger is expected to occupy.
            taxi = Go("Taxi", new Vector3(100, 0, 100), null, "Player");
            taxi.AddComponent<Rigidbody>().useGravity = false;
            seat = Go("CivilianSeat", new Vector3(100, 1, 100), taxi.transform).transform;
            var civilian = Host.Prefab("Civilian");
            // Assigning `material` puts this red material in the Body renderer's slot 0.
            Go("Body", Vector3.zero, civilian.transform).AddComponent<SkinnedMeshRenderer>().material = new Material("Skin") { color = Color.red };
            Go("Bag", Vector3.zero, civilian.transform);
            var fare = civilian.AddComponent<CharacterCoinSpawner>();
            fare.Coins = new[] { Host.Prefab("Coin") };
            fare.MaterialForTaxi = new Material("Taxi") { color = taxiColor };
            // Two spawn areas 50 apart along z, each scaled to 10 by 10 and making three
            // civilians.
            foreach (var z in new[] { 0, 50 })
            {
                var area = Go("Area", new Vector3(0, 0, z), null, "CivilianSpawnArea");
                area.transform.localScale = new Vector3(10, 1, 10);
                var spawn = area.AddComponent<AreaSpawn>();
                spawn.NumberOfSpawns = 3;
                spawn.ObjectsToSpawn = new[] { civilian };
            }
        });
        Host.Step(Frame);
        var chosen = GameObject.FindGameObjectsWithTag("ChosenOne");
        // After one frame, two civilians are expected to be tagged ChosenOne. The fare is the one
        // from the area at z 0, and the chosen one carries one child more than the prefab's Body
        // and Bag.
        Assert.Equal(2, chosen.Length);
        var fare = chosen.First(c => c.transform.position.z < 25);
        var other = chosen.First(c => c != fare);
        Assert.Equal(3, fare.transform.childCount);
        var start = fare.transform.position;
        // Reads through `material`, which gives the renderer its own "(Instance)" copy on first
        // read and reuses it afterwards. The colour therefore reflects whatever material currently
        // fills slot 0.
        Color Look(GameObject c) => c.GetComponentInChildren<SkinnedMeshRenderer>().material.color;

        // The taxi is parked 3 units from the fare. The fare has up to 120 frames, two seconds, to
        // board and be renamed.
        taxi.transform.position = start + new Vector3(3, 0, 0);
        for (int f = 0; f < 120 && fare.name != "CivilianFare"; f++) Host.Step(Frame);
        Assert.Equal("CivilianFare", fare.name);
        // One more frame for the other chosen civilian to be released: untagged, deselected, and
        // back to two children.
        Host.Step(Frame);
        Assert.Equal("Untagged", other.tag);
        Assert.False(other.GetComponent<CharacterCoinSpawner>().IsSelected);
        Assert.Equal(2, other.transform.childCount);

        // Once the taxi moves away, the fare must be at the seat's position and wear the taxi
        // material's colour.
        taxi.transform.position = new Vector3(200, 0, 200);
        Host.Step(Frame);
        Assert.Equal(seat.position, fare.transform.position);
        Assert.Equal(taxiColor, Look(fare));

        fare.GetComponent<CharacterCoinSpawner>().FncDestinationReached();
        // Up to 300 frames, five seconds, for the fare to leave. It must return to its start with
        // its red look, and two newly chosen, selected civilians must exist.
        for (int f = 0; f < 300 && fare.name == "CivilianFare"; f++) Host.Step(Frame);
        Assert.Equal(start, fare.transform.position);
        Assert.Equal(Color.red, Look(fare));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("ChosenOne").Length);
        Assert.All(GameObject.FindGameObjectsWithTag("ChosenOne"), c => Assert.True(c.GetComponent<CharacterCoinSpawner>().IsSelected));
    }
}
