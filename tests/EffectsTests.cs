/*
 * Exercises effect, audio and animation components one by one on bare objects built in Host.Build.
 * Each object gets only the renderers, materials, clips and references its component reads, and is
 * then advanced with fixed steps or timed runs. Oscillating effects are sampled every 1/60 s
 * frame, keeping the peak and the lowest value after that peak, so one run shows a value reaches
 * both ends of its swing. Rain and the animation handler are built next to a ScManager with
 * IsMissionStarted set. The music test instead registers two scenes and loads them in turn.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Phase = AnimationHandler.ClassAnimatorParameters.EnumAnimationStatePhases;

/// <summary>
/// Effects, audio and animation components.
/// </summary>
public class EffectsTests : WorldTest
{
    /// <summary>
    /// Makes a one-sample clip; its name and identity are all the asserts compare.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    /// <summary>
    /// Both time ranges are pinned to 1 s and the thunder gap to 0.5 s, which fixes the timeline.
    /// It stays dry until 1 s. At 1.6 s the rain clip plays, the image is opaque white with its uv
    /// scrolled to y 1 to 1.4, and thunder has sounded. By 2.3 s it is dry again, with the image
    /// off and transparent.
    /// </summary>
    [Fact]
    public void RainWaitsADrySpellFadesInWithSoundAndThunderThenOutAndStaysResetWhenOff()
    {
        RawImage image = null;
        AudioSource source = null;
        AudioClip sound = Clip("Rain"), thunder = Clip("Thunder");
        // The TglRain preference at 1 turns the effect on; setting it to 0 later keeps it off and
        // leaves the uv rect reset to the full (0, 0, 1, 1).
        PlayerPrefs.SetInt("TglRain", 1);
        Host.Build(() =>
        {
            new GameObject("ScManager").AddComponent<ScManager>().IsMissionStarted = true;
            GameObject go = new GameObject("RImg_Rain");
            image = go.AddComponent<RawImage>();
            source = go.AddComponent<AudioSource>();
            ImgRainEffect rain = go.AddComponent<ImgRainEffect>();
            rain.SoundRain = sound;
            rain.SoundThunder = thunder;
            rain.RainStopTimeRange = new Vector2(1, 1);
            rain.RainfallTimeRange = new Vector2(1, 1);
            rain.ThunderTimeGap = new Vector2(0.5f, 0.5f);
            // A fade speed of 10 brings the image to full white within the 0.6 s of rain before
            // the check.
            rain.FadeSpeed = 10;
        });
        Host.Run(0.9f);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, image.color.a);

        Host.Run(0.7f);
        Assert.True(source.isPlaying);
        Assert.Same(sound, source.clip);
        Assert.True(image.enabled);
        Assert.True(image.color == Color.white);
        Assert.InRange(image.uvRect.y, 1f, 1.4f);
        Assert.Contains(source.HostOneShots, s => s.Clip == thunder);

        Host.Run(0.7f);
        Assert.False(source.isPlaying);
        Assert.False(image.enabled);
        Assert.Equal(0f, image.color.a);

        PlayerPrefs.SetInt("TglRain", 0);
        Host.Run(1.5f);
        Assert.False(source.isPlaying);
        Assert.False(image.enabled);
        Assert.True(image.uvRect == new Rect(0, 0, 1, 1));
    }

    /// <summary>
    /// MoveSpeed (0.5, 0.25) over 120 steps of 1/60 s, 2 s in all, gives the texture offset (1,
    /// 0.5).
    /// </summary>
    [Fact]
    public void WaterScrollsItsTextureAndWobblesParallaxBetweenItsHeights()
    {
        WaterEffect effect = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("Water");
            go.AddComponent<MeshRenderer>().material = new Material("Water");
            effect = go.AddComponent<WaterEffect>();
            effect.MoveSpeed = new Vector2(0.5f, 0.25f);
            effect.WobbleEffect = true;
            effect.WobbleSpeed = 0.1f;
        });
        Material water = effect.GetComponent<MeshRenderer>().material;
        float max = 0, lowAfterMax = 1;
        for (int i = 0; i < 120; i++)
        {
            Host.Step(1f / 60f);
            max = Math.Max(max, water.GetFloat("_Parallax"));
            // Until the peak reaches 0.08 the low is held at 1, so only values after the peak
            // count; the low must then fall to about 0.004, showing the parallax swings back down.
            lowAfterMax = max >= 0.08f ? Math.Min(lowAfterMax, water.GetFloat("_Parallax")) : 1;
        }
        Assert.Equal(1f, water.mainTextureOffset.x, 3);
        Assert.Equal(0.5f, water.mainTextureOffset.y, 3);
        Assert.InRange(max, 0.08f, 0.082f);
        Assert.InRange(lowAfterMax, 0.003f, 0.005f);
    }

    /// <summary>
    /// The renderer sits on a child of the effect's object. Over 240 steps (4 s), the phase counter
    /// needs the tint to reach the end colour (opaque red), drop back to the start's zero alpha,
    /// then rise past half again: one full pulse and the start of the next.
    /// </summary>
    [Fact]
    public void StorePowerPulsesTintBetweenStartAndEndColour()
    {
        MeshRenderer renderer = null;
        Host.Build(() =>
        {
            StorePowerEffect power = new GameObject("Store").AddComponent<StorePowerEffect>();
            power.StartColor = new Color(1, 1, 1, 0);
            power.EndColor = new Color(1, 0, 0, 1);
            power.ColorLerpSpeed = 4;
            GameObject child = new GameObject("Glow");
            child.transform.SetParent(power.transform);
            renderer = child.AddComponent<MeshRenderer>();
            renderer.material = new Material("Glow");
        });
        Material glow = renderer.material;
        int phase = 0;
        for (int i = 0; i < 240; i++)
        {
            Host.Step(1f / 60f);
            Color c = glow.GetColor("_TintColor");
            if (phase == 0 && c.a > 0.99f)
            {
                Assert.True(c.r > 0.99f && c.g == 0 && c.b == 0);
                phase = 1;
            }
            else if (phase == 1 && c.a < 0.01f)
            {
                phase = 2;
            }
            else if (phase == 2 && c.a > 0.5f)
            {
                phase = 3;
            }
        }
        Assert.Equal(3, phase);
    }

    /// <summary>
    /// The copy follows all four channels. The label, with OnlyFollowAlpha, keeps its white RGB and
    /// takes only the alpha, 0.8 and then 0.3.
    /// </summary>
    [Fact]
    public void ColorFollowerCopiesItsTargetColourOrOnlyItsAlphaEachFrame()
    {
        Image target = null, copy = null;
        Text label = null;
        Host.Build(() =>
        {
            target = new GameObject("Target").AddComponent<Image>();
            target.color = new Color(0.2f, 0.4f, 0.6f, 0.8f);
            copy = new GameObject("Copy").AddComponent<Image>();
            copy.gameObject.AddComponent<ColorFollower>().TargetImage = target;
            label = new GameObject("Label").AddComponent<Text>();
            ColorFollower alpha = label.gameObject.AddComponent<ColorFollower>();
            alpha.TargetImage = target;
            alpha.OnlyFollowAlpha = true;
        });
        Host.Step(0.02f);
        Host.Step(0.02f);
        Assert.True(copy.color == target.color);
        Assert.True(label.color == new Color(1, 1, 1, 0.8f));

        target.color = new Color(0, 0, 0, 0.3f);
        Host.Step(0.02f);
        Assert.True(copy.color == target.color);
        Assert.True(label.color == new Color(1, 1, 1, 0.3f));

        // Once the follower is destroyed, its image keeps its colour.
        UnityEngine.Object.Destroy(copy.GetComponent<ColorFollower>());
        // Object.Destroy takes effect at the end of the frame, so two steps pass before the target
        // colour changes; the copy then stays at (0, 0, 0, 0.3).
        Host.Step(0.02f);
        Host.Step(0.02f);
        target.color = Color.red;
        Host.Step(0.02f);
        Host.Step(0.02f);
        Assert.True(copy.color == new Color(0, 0, 0, 0.3f));
    }

    /// <summary>
    /// MaterialId 1 makes the handler replace only slot 1 of the car's two slots, leaving A in slot
    /// 0, and its LOD renderer gets the same pick and texture in the same slot. The crate's set
    /// gives no MaterialId, and its single slot is filled. A slot's material name must have a space
    /// after P1 or P2 to match the pattern.
    /// </summary>
    [Fact]
    public void MaterialHandlerShowsOneRandomMaterialAndTextureInItsSlotOnRendererAndLods()
    {
        Material a = new Material("A"), b = new Material("B");
        Material[] picks = { new Material("P1"), new Material("P2") };
        Texture[] textures = { new Texture2D(1, 1), new Texture2D(1, 1) };
        MeshRenderer main = null, lod = null, single = null;
        Host.Build(() =>
        {
            main = new GameObject("Car").AddComponent<MeshRenderer>();
            main.sharedMaterials = new[] { a, b };
            lod = new GameObject("Car_LOD1").AddComponent<MeshRenderer>();
            lod.sharedMaterials = new[] { a, b };
            ObjectMaterialHandler handler = main.gameObject.AddComponent<ObjectMaterialHandler>();
            handler.LodRenderers = new Renderer[] { lod };
            handler.MaterialSets = new[] { new ObjectMaterialHandler.MaterialSet { MaterialId = 1, Materials = picks, Textures = textures } };
            single = new GameObject("Crate").AddComponent<MeshRenderer>();
            single.sharedMaterial = a;
            single.gameObject.AddComponent<ObjectMaterialHandler>().MaterialSets = new[] { new ObjectMaterialHandler.MaterialSet { Materials = picks, Textures = textures } };
        });
        Host.Step(0.02f);
        Material shown = main.sharedMaterials[1];
        Assert.StartsWith("A", main.sharedMaterials[0].name);
        Assert.Matches("^P[12] ", shown.name);
        Assert.Contains(shown.mainTexture, textures);
        // Only the first two characters, P1 or P2, are compared between the main renderer and the
        // LOD.
        Assert.StartsWith(shown.name.Substring(0, 2), lod.sharedMaterials[1].name);
        Assert.Same(shown.mainTexture, lod.sharedMaterials[1].mainTexture);
        Assert.StartsWith("A", lod.sharedMaterials[0].name);
        Assert.Matches("^P[12] ", single.sharedMaterial.name);
        Assert.Contains(single.sharedMaterial.mainTexture, textures);
    }

    /// <summary>
    /// Wiggle on Y at speed 2 climbs to about 1 and falls back to about 0 within 1.5 s, while x
    /// stays 0. Wobble, under a parent turned 90 degrees, is measured against its local start
    /// rotation and returns to it exactly once switched off.
    /// </summary>
    [Fact]
    public void WiggleMovesBetweenStartAndAmountAndWobbleTurnsAroundItsStartRotationWhileOn()
    {
        ObjectWiggle wiggle = null;
        ObjectWobble wobble = null;
        Quaternion start = Quaternion.Euler(0, 30, 0);
        Host.Build(() =>
        {
            wiggle = new GameObject("Wiggle").AddComponent<ObjectWiggle>();
            wiggle.Speed = new Vector3(0, 2, 0);
            // On a turned parent, it wobbles around its own local rotation.
            Transform parent = new GameObject("Parent").transform;
            parent.rotation = Quaternion.Euler(0, 90, 0);
            wobble = new GameObject("Wobble").AddComponent<ObjectWobble>();
            wobble.transform.SetParent(parent, false);
            wobble.transform.localRotation = start;
            wobble.Wobble = true;
        });
        float max = 0, lowAfterMax = 1, widest = 0;
        for (int i = 0; i < 90; i++)
        {
            Host.Step(1f / 60f);
            float y = wiggle.transform.position.y;
            max = Math.Max(max, y);
            if (max >= 1)
            {
                lowAfterMax = Math.Min(lowAfterMax, y);
            }
            Assert.Equal(0f, wiggle.transform.position.x);
            // Up to 5 degrees about each of two axes at once turn it by at most about 7.07
            // degrees, the root of 5² + 5², hence the 7.1 bound.
            widest = Math.Max(widest, Quaternion.Angle(start, wobble.transform.localRotation));
        }
        Assert.InRange(max, 1f, 1.04f);
        Assert.InRange(lowAfterMax, -0.04f, 0.01f);

        // Within its limits, 5 degrees each way about both axes.
        Assert.InRange(widest, 0.5f, 7.1f);
        wobble.Wobble = false;
        Host.Step(0.02f);
        Assert.True(wobble.transform.localRotation == start);
    }

    /// <summary>
    /// Both scenes make a Music object. After the second scene loads, only the first remains, at
    /// its MinSoundVal of 0.3.
    /// </summary>
    [Fact]
    public void MusicObjectIsKeptOnceAcrossScenesAtItsMinVolume()
    {
        Action music = () =>
        {
            GameObject go = new GameObject("Music");
            go.AddComponent<AudioSource>();
            go.AddComponent<GameAudioHandler>().MinSoundVal = 0.3f;
        };
        Host.AddScene("S1_MainMenu", music);
        Host.AddScene("S2_SelectScene", music);
        SceneManager.LoadScene(0);
        Host.Run(0.1f);
        GameAudioHandler first = UnityEngine.Object.FindObjectOfType<GameAudioHandler>();
        Assert.Equal(0.3f, first.GetComponent<AudioSource>().volume, 4);

        SceneManager.LoadScene(1);
        Host.Run(0.1f);
        GameAudioHandler[] all = UnityEngine.Object.FindObjectsOfType<GameAudioHandler>();
        Assert.Single(all);
        Assert.Same(first, all[0]);
        Assert.Equal(0.3f, first.GetComponent<AudioSource>().volume, 4);
    }

    [Fact]
    public void PlayerInhalesAndExhalesItsSounds()
    {
        PlayerHandler player = null;
        AudioClip inhale = Clip("Inhale"), exhale = Clip("Exhale");
        Host.Build(() =>
        {
            GameObject go = new GameObject("Player");
            go.AddComponent<AudioSource>();
            player = go.AddComponent<PlayerHandler>();
            player.SoundInhale = inhale;
            player.SoundExhale = exhale;
        });
        Host.Step(0.02f);
        // Each call plays its clip as a one-shot, recorded in call order.
        player.FncInhale();
        player.FncExhale();
        Assert.Equal(new[] { inhale, exhale }, player.GetComponent<AudioSource>().HostOneShots.Select(s => s.Clip));
    }

    /// <summary>
    /// IsOn true, FloatValue 0.5 and IntValue 3 are the values the animation test reads back from
    /// Busy, Blend and Done.
    /// </summary>
    static AnimationHandler.ClassAnimatorParameters Params(Phase phase, string[] bools, string[] floats, string[] ints)
    {
        return new AnimationHandler.ClassAnimatorParameters { EnumAnimationStatePhase = phase, Bools = bools, IsOn = true, Floats = floats, FloatValue = 0.5f, Ints = ints, IntValue = 3 };
    }

    /// <summary>
    /// Entering Swing creates a GoAudioSource child that plays the first clip, and sets Busy; Blend
    /// stays 0 until the update phase and the part starts hidden. After 0.3 s the 0.25 s clip
    /// lifetime has passed, so the second clip plays, Blend is 0.5 and the start event has shown
    /// the part. Leaving for Idle writes Done = 3 with the part still hidden.
    /// </summary>
    [Fact]
    public void AnimationHandlerPlaysSoundsSendsShowHideAndWritesParametersInTheirPhase()
    {
        Animator animator = null;
        GameObject part = null;
        AudioClip step1 = Clip("Step1"), step2 = Clip("Step2");
        string[] none = new string[0];
        Host.Build(() =>
        {
            new GameObject("ScManager").AddComponent<ScManager>().IsMissionStarted = true;
            animator = new GameObject("Giant").AddComponent<Animator>();
            part = new GameObject("Club");
            part.SetActive(false);
            animator.gameObject.AddComponent<ObjectHandler>().ActionsOnAnimation.GosToHide = new[] { part };
        });
        // The behaviour is added after Build and configured before the first step.
        AnimationHandler handler = animator.AddBehaviour<AnimationHandler>();
        handler.SoundsClass = new AnimationHandler.ClassSounds { Sounds = new[] { step1, step2 }, SingleSoundLifeTime = 0.25f };
        handler.EventsClass = new AnimationHandler.ClassEvents { ApplyNormalTimeStart = true, ApplyNormalTimeMid = true, ApplyEventAtExit = true };
        handler.AnimatorParametersClass = new[]
        {
            Params(Phase.StateEnter, new[] { "Busy" }, none, none),
            Params(Phase.StateUpdate, none, new[] { "Blend" }, none),
            Params(Phase.StateExit, none, none, new[] { "Done" }),
        };
        Host.Step(0.02f);

        animator.Play("Swing");
        AudioSource source = animator.transform.Find("GoAudioSource").GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Same(step1, source.clip);
        Assert.True(animator.GetBool("Busy"));
        Assert.Equal(0f, animator.GetFloat("Blend"));
        Assert.False(part.activeSelf);

        Host.Run(0.3f);
        Assert.Same(step2, source.clip);
        Assert.Equal(0.5f, animator.GetFloat("Blend"));
        Assert.True(part.activeSelf);
        Assert.Equal(0, animator.GetInteger("Done"));

        // Past the mid point the part is hidden, and stays hidden.
        EnableCount shown = part.AddComponent<EnableCount>();
        Host.Run(0.5f);
        Assert.False(part.activeSelf);
        Assert.Equal(1, shown.Count);

        animator.CrossFade("Idle", 0.1f);
        Assert.False(part.activeSelf);
        Assert.Equal(3, animator.GetInteger("Done"));

        // The random option plays a clip of its array at once, and others after.
        handler.SoundsClass.SoundPlayOption = AnimationHandler.ClassSounds.EnumSoundPlayOptions.PlayRandomSound;
        animator.Play("Swing");
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, new[] { step1, step2 });
    }

    /// <summary>
    /// Counts OnEnable calls on the object it sits on.
    /// </summary>
    class EnableCount : MonoBehaviour
    {
        public int Count;

        void OnEnable()
        {
            Count++;
        }
    }

    /// <summary>
    /// HashIds is already filled right after Build. The follower with its default delay still shows
    /// the old state at 0.3 s but matches Run by 0.6 s, while the one with UpdateDelay 0 matches at
    /// 0.3 s.
    /// </summary>
    [Fact]
    public void AnimatorFollowerCopiesItsTargetStateEveryDelayAndHashIdsFillInAwake()
    {
        Animator target = null, follower = null, everyFrame = null;
        HashIds ids = null;
        Host.Build(() =>
        {
            ids = new GameObject("GameController").AddComponent<HashIds>();
            target = new GameObject("Target").AddComponent<Animator>();
            follower = new GameObject("Follower").AddComponent<Animator>();
            follower.gameObject.AddComponent<AnimatorFollower>().TargetAnimator = target;
            everyFrame = new GameObject("EveryFrame").AddComponent<Animator>();
            AnimatorFollower f = everyFrame.gameObject.AddComponent<AnimatorFollower>();
            f.TargetAnimator = target;
            f.UpdateDelay = 0;
        });
        Assert.Equal(Animator.StringToHash("Speed"), ids.FltSpeed);
        Assert.Equal(Animator.StringToHash("Base Layer.Idle"), ids.StateIdle);

        Host.Step(0.02f);
        target.Play("Run");
        Host.Run(0.3f);
        int run = target.GetCurrentAnimatorStateInfo(0).fullPathHash;
        Assert.Equal(run, everyFrame.GetCurrentAnimatorStateInfo(0).fullPathHash);
        Assert.NotEqual(run, follower.GetCurrentAnimatorStateInfo(0).fullPathHash);
        Host.Run(0.3f);
        Assert.Equal(run, follower.GetCurrentAnimatorStateInfo(0).fullPathHash);

        // Pressing Keypad5 puts the follower into its start_swinging state within one step.
        Input.SetKey(KeyCode.Keypad5, true);
        Host.Step(0.02f);
        Assert.Equal(Animator.StringToHash("start_swinging"), follower.GetCurrentAnimatorStateInfo(0).shortNameHash);
    }
}
