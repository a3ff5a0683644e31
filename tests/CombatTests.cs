/*
 * Drives combat components through a simulated host and checks the state they leave behind. Tests
 * that need the full game go through StartLevel, which loads S3_GamePlay, picks and starts level 1
 * and steps one frame. They then read the player, raptors and bullet pools from ScManager and
 * PoolingManager. The other tests build bare objects inside Host.Build with the Body, PowerShot
 * and Target helpers, then step once before their first assertion so each component's start-up
 * state is in place. The assertions treat every health as starting at 100 and read damage as 100
 * minus what is left.
 */
using ICE.Creatures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Combat: damage and death, enemy and player bullets, bullets cleared at the level's end, the power shot.
/// </summary>
public class CombatTests : WorldTest
{
    /// <summary>
    /// Makes a one-sample mono clip at 44100 Hz; only its name matters, so asserts can tell hurt,
    /// death and loop sounds apart.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    // The example's S3_GamePlay with level 1 started: the player at the origin facing +Z, three raptors
    // facing it at z 8, 11 and 14.
    static ScManager StartLevel()
    {
        GameScenes.AddAll();
        SceneManager.LoadScene("S3_GamePlay");
        // A tenth of a second lets the scene load finish before ScManager.Instance is read.
        Host.Run(0.1f);
        ScManager sc = ScManager.Instance;
        // Index 0 selects level 1; the 1/60 s step after FncStartLevel lets the level's objects
        // start before tests look them up.
        sc.FncSelectLevel(0);
        sc.FncStartLevel();
        Host.Step(1f / 60f);
        return sc;
    }

    static Transform Enemy(ScManager sc, int index)
    {
        // Children of the level handler's Enemy transform, taken in order; tests use indices 0 to
        // 2 for the three raptors.
        return sc.levelHandlerScript.Enemy.GetChild(index);
    }

    static GameObject FiredEnemyBullet()
    {
        // Pool slot 1 holds enemy bullets. The first active one counts as the shot just fired,
        // which holds only while no other enemy bullet is in flight. List.Find gives null when
        // none is active.
        return PoolingManager.Instance.ObjectsPool[1].PooledObjects.Find(b => b.activeSelf);
    }

    // A body with a box and a capsule collider (centres at y 1), hurt and death sounds.
    static DamageHandler Body(string tag, Vector3 position)
    {
        GameObject go = new GameObject("Body");
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        DamageHandler dh = go.AddComponent<DamageHandler>();
        dh.HurtSounds = new[] { Clip("Hurt") };
        dh.DeathSounds = new[] { Clip("Death") };
        // This offset of (0, -1, 0) moves the box centre from y 1 to y 0 when the body dies;
        // reviving puts it back at y 1.
        dh.DeadBoxColliderOffset = new Vector3(0, -1, 0);
        return dh;
    }

    /// <summary>
    /// Two 60-point hits on 100 health. The first leaves 40 and plays one hurt one-shot. The second
    /// would reach -20, but health stops at 0 and the body dies. Death switches on the dead
    /// collider layout, a non-kinematic knock-back and the death clip, hides the map icon and
    /// enables the hit effect.
    /// </summary>
    [Fact]
    public void DamageHurtsThenKnocksTheBodyOverAtZero()
    {
        DamageHandler dh = null;
        GameObject icon = null;
        ObjectHitEffect effect = null;
        Transform attacker = null;
        Host.Build(() =>
        {
            dh = Body("Tree", Vector3.zero);
            icon = new GameObject("Icon");
            dh.gameObject.AddComponent<MapMarker>().MarkerIcon = icon;
            GameObject fx = new GameObject("HitEffect");
            fx.transform.SetParent(dh.transform, false);
            effect = fx.AddComponent<ObjectHitEffect>();
            attacker = new GameObject("Attacker").transform;
            attacker.position = new Vector3(0, 0, -5);
        });
        // Body adds no AudioSource or Rigidbody, so the ones read after this step come with the
        // DamageHandler; before any hit the box collider is on and the capsule off.
        Host.Step(0.02f);
        BoxCollider box = dh.GetComponent<BoxCollider>();
        CapsuleCollider capsule = dh.GetComponent<CapsuleCollider>();
        AudioSource audio = dh.GetComponent<AudioSource>();
        Assert.True(box.enabled);
        Assert.False(capsule.enabled);
        Assert.False(effect.enabled);

        // The last argument, 10, is the knock-back force that the velocity assert below multiplies
        // by the direction away from the attacker.
        dh.FncApplyDamage(60, attacker, Vector3.zero, 10);
        Assert.Equal(40, dh.CurrentHealth);
        Assert.Equal("Hurt", Assert.Single(audio.HostOneShots).Clip.name);
        Assert.False(dh.IsDead);

        dh.FncApplyDamage(60, attacker, Vector3.zero, 10);
        Assert.True(dh.IsDead);
        Assert.Equal(0, dh.CurrentHealth);
        Rigidbody body = dh.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        // Away from the attacker 5 units behind: impulse (0, 0, 5) * 10.
        Assert.Equal(new Vector3(0, 0, 50), body.velocity);
        Assert.True(box.enabled);
        Assert.True(capsule.enabled);
        // Box centre y 1 plus DeadBoxColliderOffset y -1 gives 0; the capsule centre drops from 1
        // to 0.5.
        Assert.Equal(new Vector3(0, 0, 0), box.center);
        Assert.Equal(new Vector3(0, 0.5f, 0), capsule.center);
        Assert.True(audio.isPlaying);
        Assert.Equal("Death", audio.clip.name);
        Assert.False(icon.activeSelf);
        Assert.True(effect.enabled);
    }

    /// <summary>
    /// Checks that the dead state holds through a disable and re-enable, and is lifted only by
    /// FncRevive.
    /// </summary>
    [Fact]
    public void DeadBodyTakesNoDamageUntilRevived()
    {
        DamageHandler dh = null;
        Host.Build(() => dh = Body("Untagged", Vector3.zero));
        Host.Step(0.02f);
        AudioSource audio = dh.GetComponent<AudioSource>();
        // A 100-point hit on full health kills at once. Its one-shot is the only one, since damage
        // to the dead body below adds none.
        dh.FncApplyDamage(100, dh.transform, Vector3.zero, 0);
        Assert.True(dh.IsDead);

        dh.FncApplyDamage(10, dh.transform, Vector3.zero, 0);
        Assert.Equal(0, dh.CurrentHealth);
        Assert.Single(audio.HostOneShots);

        // Re-enabling refills the health but the body stays dead.
        dh.gameObject.SetActive(false);
        dh.gameObject.SetActive(true);
        // Re-enabling alone refills health to 100, but IsDead is kept, so the next 10-point hit
        // leaves 100 untouched.
        Assert.Equal(100, dh.CurrentHealth);
        dh.FncApplyDamage(10, dh.transform, Vector3.zero, 0);
        Assert.Equal(100, dh.CurrentHealth);

        // Reviving restores the alive layout of a freshly built body: box on, capsule off and both
        // centres back at y 1. Damage counts again, taking health from 100 to 90.
        dh.FncRevive();
        Assert.False(dh.IsDead);
        Assert.True(dh.GetComponent<BoxCollider>().enabled);
        Assert.False(dh.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(new Vector3(0, 1, 0), dh.GetComponent<BoxCollider>().center);
        Assert.Equal(new Vector3(0, 1, 0), dh.GetComponent<CapsuleCollider>().center);
        dh.FncApplyDamage(10, dh.transform, Vector3.zero, 0);
        Assert.Equal(90, dh.CurrentHealth);
    }

    /// <summary>
    /// The body starts at y 5 with a capsule of the default height 2. A 10 x 1 x 10 ground box at
    /// the origin has its top at y 0.5, so the ragdoll copy lands there; with no ground it is
    /// placed at 5 - 2 = 3.
    /// </summary>
    [Theory]
    [InlineData(true, 0.5f)]
    [InlineData(false, 3f)]
    public void RagdollDeathDropsACopyOnTheGroundOrByTheCapsuleHeight(bool ground, float y)
    {
        GameObject ragdoll = Host.Prefab("Ragdoll");
        // Tagged so the spawned copy can be found with FindGameObjectWithTag once the body is
        // switched off.
        ragdoll.tag = "Ragdoll";
        DamageHandler dh = null;
        Host.Build(() =>
        {
            dh = Body("Untagged", new Vector3(0, 5, 0));
            dh.RagdollDummy = ragdoll;
            if (ground)
            {
                new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
            }
        });
        Host.Step(0.02f);
        dh.FncApplyDamage(100, dh.transform, Vector3.zero, 0);

        // A body with a RagdollDummy is switched off on death instead of falling itself.
        Assert.False(dh.gameObject.activeSelf);
        GameObject copy = GameObject.FindGameObjectWithTag("Ragdoll");
        Assert.Equal(new Vector3(0, y, 0), copy.transform.position);
        // The switched-off body's death sound still plays, from where it fell.
        AudioSource death = Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
        Assert.Equal("Death", death.clip.name);
        Assert.Equal(new Vector3(0, 5, 0), death.transform.position);
        // The copy still exists at 2.9 s and is gone by 3.1 s, so its lifetime falls between.
        Host.Run(2.9f);
        Assert.True(copy);
        Host.Run(0.2f);
        Assert.False(copy);
    }

    /// <summary>
    /// Follows enemy bullets through a hit, a miss and a long flight.
    /// </summary>
    [Fact]
    public void EnemyShotHitsThePlayerAndGoesBackToThePool()
    {
        ScManager sc = StartLevel();
        EnemyAi ai = Enemy(sc, 0).GetComponent<EnemyAi>();
        DamageHandler player = sc.Player.GetComponent<DamageHandler>();

        ai.EventShootBullet();
        GameObject bullet = FiredEnemyBullet();
        // The shot leaves from the spawner's position and turns on the spawner's first child.
        Assert.Equal(ai.BulletSpawner.position, bullet.transform.position);
        Assert.True(ai.BulletSpawner.GetChild(0).gameObject.activeSelf);
        // The first shot sound came when the pool's copy woke up, the second on firing.
        Assert.Equal(2, bullet.GetComponent<AudioSource>().HostOneShots.Count);

        // One physics step pushes it 2 units toward the player; the ray then hits the player's capsule
        // at z 0.5.
        float z = bullet.transform.position.z;
        // One 0.02 s step moving 2 units means 100 units per second. The hit costs the player 10
        // of its 100 health and leaves the blast effect on at the hit point.
        Host.Step(0.02f);
        Assert.Equal(z - 2, bullet.transform.position.z, 2);
        Assert.Equal(90, player.CurrentHealth);
        Assert.False(bullet.activeSelf);
        GameObject blast = bullet.GetComponent<BulletHandler>().BlastEffect;
        Assert.True(blast.activeSelf);
        Assert.Equal(0.5f, blast.transform.position.z, 2);

        // A shot that hits nothing goes back to the pool after its lifetime.
        ai.BulletSpawner.rotation = Quaternion.Euler(-90, 0, 0);
        ai.EventShootBullet();
        bullet = FiredEnemyBullet();
        // Still active at 2.9 s and back in the pool by 3.1 s.
        Host.Run(2.9f);
        Assert.True(bullet.activeSelf);
        Host.Run(0.2f);
        Assert.False(bullet.activeSelf);

        // A shot from 150 units away keeps its speed, so its forward ray still finds the player (out of
        // the enemies' sight, and they hold fire).
        sc.IsMissionStarted = false;
        // The bullet at z -350 faces +Z toward the player at z -200, 150 units away. At 100 units
        // per second it arrives after 1.5 s, inside the 2 s run, taking health from 90 to 80.
        sc.Player.position = new Vector3(0, 0, -200);
        bullet = PoolingManager.Instance.FncGetPooledObject(1);
        // Position and rotation are set before SetActive so the bullet starts its flight from
        // there.
        bullet.transform.position = new Vector3(0, 1, -350);
        bullet.transform.rotation = Quaternion.identity;
        bullet.SetActive(true);
        Host.Run(2f);
        Assert.False(bullet.activeSelf);
        Assert.Equal(80, player.CurrentHealth);
    }

    /// <summary>
    /// A one-frame left click fires the weapon; the test follows the action camera from the shot to
    /// the kill and back, then through a miss.
    /// </summary>
    [Fact]
    public void PlayerShotSwitchesToTheSlowActionCameraAndKillsAnEnemy()
    {
        ScManager sc = StartLevel();
        Transform enemy = Enemy(sc, 0);
        Transform weapon = sc.Player.GetComponentInChildren<WeaponHandler>().transform;
        Camera fpsCamera = sc.Player.Find("FpsCamera").GetComponent<Camera>();

        // Holding the button for one 1/60 s step and then releasing it gives a single shot.
        Input.SetMouseButton(0, true);
        Host.Step(1f / 60f);
        Input.SetMouseButton(0, false);

        // While the bullet flies, the main and first-person cameras are off and time runs at 0.4.
        Assert.False(sc.GoMainCamera.GetComponent<Camera>().enabled);
        Assert.False(fpsCamera.enabled);
        BulletActionCameraHandler action = Object.FindObjectOfType<BulletActionCameraHandler>();
        Assert.Equal(0.4f, Time.timeScale);
        Transform bullet = action.GetComponent<SmoothFollowCSharp>().Target;
        Assert.Equal("BulletPlayer", bullet.tag);
        // Beside the weapon's muzzle: 10 units to its left or right.
        Assert.Equal(10f, Mathf.Abs(action.transform.position.x - weapon.position.x), 3);
        Assert.Equal(weapon.position.y, action.transform.position.y, 3);
        Assert.Equal(weapon.position.z, action.transform.position.z, 3);

        // Within 0.2 s the shot reaches the first raptor: the raptor dies and the bullet is
        // switched off.
        Host.Run(0.2f);
        Assert.True(enemy.GetComponent<DamageHandler>().IsDead);
        Assert.False(bullet.gameObject.activeSelf);
        // One kill counted once.
        Assert.Equal(2, sc.EnemiesRemaining);

        // The spent bullet hands the view back and the action camera's slow-down ends with it.
        Assert.True(sc.GoMainCamera.GetComponent<Camera>().enabled);
        Assert.True(fpsCamera.enabled);
        Assert.False(action.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);

        // A shot that hits nothing is destroyed after its lifetime, and the view comes back with it.
        sc.Player.rotation = Quaternion.Euler(0, 180, 0);
        Input.SetMouseButton(0, true);
        Host.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        bullet = action.GetComponent<SmoothFollowCSharp>().Target;
        Assert.Equal(0.4f, Time.timeScale);
        // Three seconds covers the bullet's lifetime; Assert.False on the object confirms it was
        // destroyed rather than pooled.
        Host.Run(3f);
        Assert.False(bullet);
        Assert.True(sc.GoMainCamera.GetComponent<Camera>().enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Each bullet is switched off on reaching its own side within one frame, yet neither the
    /// raptor nor the player loses health.
    /// </summary>
    [Fact]
    public void BulletsHurtOnlyTheOpposingSide()
    {
        ScManager sc = StartLevel();
        DamageHandler enemy = Enemy(sc, 0).GetComponent<DamageHandler>();
        // An enemy bullet 3 units to the right of the first raptor, aimed at it; a player bullet behind
        // the player, aimed at the player.
        GameObject enemyBullet = PoolingManager.Instance.FncGetPooledObject(1);
        enemyBullet.transform.position = enemy.transform.position + new Vector3(3, 1, 0);
        // A yaw of -90 degrees turns forward from +Z to -X, back toward the raptor.
        enemyBullet.transform.rotation = Quaternion.Euler(0, -90, 0);
        enemyBullet.SetActive(true);
        GameObject playerBullet = Object.Instantiate(sc.Player.GetComponentInChildren<WeaponHandler>().Bullet, new Vector3(0, 1, -3), Quaternion.identity);

        Host.Step(1f / 60f);
        Assert.False(enemyBullet.activeSelf);
        Assert.False(playerBullet.activeSelf);
        Assert.Equal(100, enemy.CurrentHealth);
        Assert.Equal(100, sc.Player.GetComponent<DamageHandler>().CurrentHealth);
    }

    /// <summary>
    /// Fires one enemy shot, then ends play either by killing the player or by killing all three
    /// raptors, and expects the shot back in the pool either way.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BulletsInFlightArePutAwayWhenTheLevelEndsOrThePlayerDies(bool playerDies)
    {
        ScManager sc = StartLevel();
        Enemy(sc, 0).GetComponent<EnemyAi>().EventShootBullet();
        GameObject bullet = FiredEnemyBullet();
        Assert.True(bullet.activeSelf);

        if (playerDies)
        {
            DamageHandler player = sc.Player.GetComponent<DamageHandler>();
            player.FncApplyDamage(100, Enemy(sc, 0), Vector3.zero, 10);
            // UiManager.FncPlayerDied hides the panels.
            Assert.False(UiManager.Instance.ClsUi.Panels.GamePlay.activeSelf);
        }
        else
        {
            // Each raptor takes a lethal 100-point hit, bringing EnemiesRemaining from 3 to 0.
            for (int i = 0; i < 3; i++)
            {
                Enemy(sc, i).GetComponent<DamageHandler>().FncApplyDamage(100, sc.Player, Vector3.zero, 10);
            }
            Assert.Equal(0, sc.EnemiesRemaining);
        }
        Assert.False(bullet.activeSelf);
    }

    // A power shot at StartPosition (0, 1, 0) with a trigger sphere and an impact effect child.
    static PlayerPowerShot PowerShot(bool selfFueled)
    {
        GameObject go = new GameObject("PowerShot");
        // The (5, 5, 5) placement does not last: after one step the flight test finds the shot at
        // x 0 and y 1.
        go.transform.position = new Vector3(5, 5, 5);
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<AudioSource>();
        PlayerPowerShot shot = go.AddComponent<PlayerPowerShot>();
        shot.IsSelfFueled = selfFueled;
        // A damage of 30 is why every victim in the tests below ends at 70.
        shot.Damage = 30;
        shot.Sounds = new[] { Clip("Loop") };
        shot.ImpactEffect = new GameObject("Impact");
        shot.ImpactEffect.transform.SetParent(go.transform, false);
        return shot;
    }

    /// <summary>
    /// A bare target with a default box collider; its tag decides whether the power shot may hurt
    /// it.
    /// </summary>
    static GameObject Target(string tag, Vector3 position)
    {
        GameObject go = new GameObject("Target");
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// After one 1/60 s step the shot is at z 12/60 = 0.2, so it flies at 12 units per second along
    /// +Z with its collider off. One more second takes it to about 12.2, past the target at z 6
    /// without harm. The target then moves to z 18 and the collider comes on; 0.6 s more takes the
    /// shot to about 19.4. The hit leaves 100 - 30 = 70 and destroys the shot, and its impact
    /// effect is detached, left on and gone within 2.1 s.
    /// </summary>
    [Fact]
    public void PowerShotFliesAlongZWithRisingSoundAndHitsOnceItsColliderIsOn()
    {
        PlayerPowerShot shot = null;
        DamageHandler target = null;
        Host.Build(() =>
        {
            shot = PowerShot(true);
            target = Target("Enemy", new Vector3(0, 1, 6)).AddComponent<DamageHandler>();
        });
        Host.Step(1f / 60f);
        Collider collider = shot.GetComponent<Collider>();
        AudioSource audio = shot.GetComponent<AudioSource>();
        Assert.Equal(0, shot.transform.position.x);
        Assert.Equal(1, shot.transform.position.y);
        Assert.Equal(12f / 60f, shot.transform.position.z, 4);
        Assert.False(collider.enabled);
        Assert.True(audio.isPlaying);
        Assert.True(audio.loop);

        // Passes through the target while its collider is off.
        Host.Run(1f);
        Assert.Equal(12f, shot.transform.position.z, 0);
        // The loop's volume has risen above 0.8 during the first second.
        Assert.True(audio.volume > 0.8f);
        Assert.Equal(100, target.CurrentHealth);

        target.transform.position = new Vector3(0, 1, 18);
        collider.enabled = true;
        GameObject impact = shot.ImpactEffect;
        Host.Run(0.6f);
        Assert.Equal(70, target.CurrentHealth);
        Assert.False(shot);
        Assert.Null(impact.transform.parent);
        Assert.True(impact.activeSelf);
        Host.Run(2.1f);
        Assert.False(impact);
    }

    /// <summary>
    /// Every target and its root carry an ICECreatureController. Summing lost health over all
    /// handlers and controllers therefore shows that only the first source found in each case takes
    /// the 30 damage.
    /// </summary>
    [Theory]
    [InlineData("own")]
    [InlineData("parent")]
    [InlineData("iceGiven")]
    [InlineData("iceRoot")]
    [InlineData("creature")]
    [InlineData("otherTag")]
    public void PowerShotDamagesTheFirstHandlerFound(string kind)
    {
        PlayerPowerShot shot = null;
        System.Func<float> victim = null;
        Host.Build(() =>
        {
            shot = PowerShot(false);
            // The target overlaps the shot's start at (0, 1, 0), so the hit comes on the step
            // after the collider is turned on; in the otherTag case the Player tag gives no
            // damage.
            GameObject hit = Target(kind == "otherTag" ? "Player" : "Enemy", new Vector3(0, 1, 0));
            GameObject root = new GameObject("Root");
            if (kind == "parent" || kind == "iceRoot")
            {
                // Passing true for worldPositionStays keeps the target at (0, 1, 0) under the
                // root.
                hit.transform.SetParent(root.transform, true);
            }
            ICECreatureController rootCreature = root.AddComponent<ICECreatureController>();
            ICECreatureController ownCreature = hit.AddComponent<ICECreatureController>();
            DamageHandler dh;
            switch (kind)
            {
                case "own":
                case "otherTag":
                    dh = hit.AddComponent<DamageHandler>();
                    victim = () => dh.CurrentHealth;
                    break;
                case "parent":
                    dh = root.AddComponent<DamageHandler>();
                    victim = () => dh.CurrentHealth;
                    break;
                case "iceGiven":
                    // A controller outside the hierarchy is handed to IceDamageDetect directly; in
                    // iceRoot none is given and the root's controller takes the damage.
                    ICECreatureController given = new GameObject("Creature").AddComponent<ICECreatureController>();
                    hit.AddComponent<IceDamageDetect>().IceCreatureControllerScript = given;
                    victim = () => given.Health;
                    break;
                case "iceRoot":
                    hit.AddComponent<IceDamageDetect>();
                    victim = () => rootCreature.Health;
                    break;
                case "creature":
                    victim = () => ownCreature.Health;
                    break;
            }
        });
        Host.Step(0.02f);
        // The collider is turned on only after a first step, as in the flight test where it starts
        // off.
        shot.GetComponent<Collider>().enabled = true;
        Host.Step(0.02f);

        float damageDealt = 0;
        foreach (DamageHandler dh in Object.FindObjectsOfType<DamageHandler>())
        {
            damageDealt += 100 - dh.CurrentHealth;
        }
        foreach (ICECreatureController c in Object.FindObjectsOfType<ICECreatureController>())
        {
            damageDealt += 100 - c.Health;
        }
        // A shot on a non-enemy tag hurts no one, outlasts 1.9 s and is destroyed by 2.1 s.
        if (kind == "otherTag")
        {
            Assert.Equal(0, damageDealt);
            Host.Run(1.9f);
            Assert.True(shot);
            Host.Run(0.2f);
            Assert.False(shot);
        }
        else
        {
            Assert.Equal(70, victim());
            Assert.Equal(30, damageDealt);
            Assert.False(shot);
        }
    }
}
