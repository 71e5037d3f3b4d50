/*
 * Tests visual and motion scripts frame by frame. Each test builds one or a few components with
 * Make, advances simulated time with Step or Run, and checks transforms, active state,
 * Time.timeScale or mesh vertices. MainCamera builds a camera tagged MainCamera for the tests that
 * click or face the camera. Angle measures the rotation between two quaternions in degrees
 * whatever the axis, so shakes can be checked against a tolerance.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class EffectTests : SceneTest
{
    [Fact]
    public void TurnOnHidesAtStartAndShowsAfterItsTime()
    {
        // Time is 1 s: the object is hidden after the first Step, still hidden at 0.9 s and active
        // again at 1.1 s.
        TurnON turnOn = Make<TurnON>(t => t.Time = 1f);
        Step();
        Assert.False(turnOn.gameObject.activeSelf);
        Run(0.9f);
        Assert.False(turnOn.gameObject.activeSelf);
        Run(0.2f);
        Assert.True(turnOn.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AutoDestructDestroysOnceParticlesAreDeadOrOnlyDeactivates(bool onlyDeactivate)
    {
        CFX_AutoDestructShuriken effect = Make<CFX_AutoDestructShuriken>(e => e.OnlyDeactivate = onlyDeactivate);
        // With a 1 s duration the effect is alive at 0.9 s and finished by 1.6 s.
        effect.particleSystem.duration = 1f;
        Run(0.9f);
        Assert.True(effect.gameObject.activeSelf);
        Run(0.7f);
        // Unity's equality makes a destroyed component compare equal to null, so only the
        // deactivating case still passes != null.
        Assert.Equal(onlyDeactivate, effect != null);
        // The && stops the check from reading gameObject on a destroyed component.
        Assert.False(effect && effect.gameObject.activeSelf);
    }

    static Camera MainCamera(Vector3 position, Quaternion rotation)
    {
        GameObject go = Obj("camera");
        go.tag = "MainCamera";
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go.AddComponent<Camera>();
    }

    static float Angle(Quaternion a, Quaternion b)
    {
        Quaternion d = Quaternion.Inverse(a) * b;
        // The vector part of the relative rotation has length sin(θ/2), so 2·asin gives θ; for 90°
        // about y it is about 0.7071, asin gives 45° and the result is 90°. The clamp keeps
        // rounding above 1 out of Asin, and results lie between 0 and 180.
        return 2 * Mathf.Asin(Mathf.Clamp(new Vector3(d.x, d.y, d.z).magnitude, 0, 1)) * Mathf.Rad2Deg;
    }

    [Fact]
    public void ButtonClickMovesTrainInAndOut()
    {
        // From z = -10 looking along +z, the screen centre (640, 360) lands on the button at the
        // origin.
        MainCamera(new Vector3(0, 0, -10), Quaternion.identity);
        TrainMoving train = Make<TrainMoving>(t =>
        {
            t.TrainInPosition = new Vector3(5, 0, 0); t.TrainInTime = 1f;
            t.TrainOutPosition = new Vector3(-5, 0, 0); t.TrainOutTime = 0.5f;
        });
        ButtonNew button = Make<ButtonNew>(b => { b.control = train; b.methodToCall = "MoveIn"; });
        button.gameObject.AddComponent<BoxCollider>();
        Click(new Vector3(640, 360, 0));
        Run(0.9f);
        // At 0.9 s of the 1 s move the train is partway, between 3.5 and 4.9; by 1.1 s it is
        // exactly at 5.
        Assert.InRange(train.transform.position.x, 3.5f, 4.9f);
        Run(0.2f);
        Assert.Equal(new Vector3(5, 0, 0), train.transform.position);

        // Changing methodToCall lets the same button call MoveOut.
        button.methodToCall = "MoveOut";
        Click(new Vector3(640, 360, 0));
        Run(0.6f);
        Assert.Equal(new Vector3(-5, 0, 0), train.transform.position);
    }

    [Fact]
    public void TimeStopFollowsCurveOnUnscaledTimeThroughZero()
    {
        Make<TimeStopScript>(t =>
        {
            t.timetostop = 0.5f;
            // The curve falls from 1 to 0 over its first second, holds 0 until 1.5 and rises to
            // 0.5 at 2.
            t.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0), new Keyframe(1.5f, 0), new Keyframe(2, 0.5f));
        });
        // The curve is read at elapsed time minus timetostop: 0.45 s is before the start, 1.05 −
        // 0.5 = 0.55 falls on the drop, 1.75 − 0.5 = 1.25 is on the flat zero, and 2.75 − 0.5 =
        // 2.25 is past the last key, which holds 0.5.
        Run(0.45f);
        Assert.Equal(1f, Time.timeScale);
        Run(0.6f);
        Assert.InRange(Time.timeScale, 0.4f, 0.6f);
        // Time keeps advancing while timeScale is 0, so the script must be reading unscaled time
        // to recover.
        Run(0.7f);
        Assert.Equal(0f, Time.timeScale);
        Run(1f);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void MoveObjectLoopsAndWaitsForForceStart()
    {
        GameObject start = Obj("start"), end = Obj("end"), mover = Obj("mover"), idle = Obj("idle");
        end.transform.position = new Vector3(10, 0, 0);
        // Both moved objects start at (3,3,3) so the test can see when each one jumps to
        // StartPosition at the origin.
        mover.transform.position = idle.transform.position = new Vector3(3, 3, 3);
        Make<MoveObjectToPosition>(m =>
        {
            m.ObjectToMove = mover; m.StartPosition = start; m.EndPosition = end;
            m.time = 1f; m.IsLoop = true; m.timeBetweenLoop = 0.5f;
        });
        MoveObjectToPosition later = Make<MoveObjectToPosition>(m =>
        {
            m.ObjectToMove = idle; m.StartPosition = start; m.EndPosition = end; m.time = 1f; m.PlayOnStart = false;
        });
        // After 0.1 s of a 1 s trip toward x = 10 the mover is near x = 1.
        Run(0.1f);
        Assert.InRange(mover.transform.position.x, 0f, 1f);
        Run(1.05f);
        Assert.Equal(end.transform.position, mover.transform.position);
        // At 1.6 s in total the 0.5 s pause has passed and the loop has restarted from the start.
        Run(0.45f);
        Assert.InRange(mover.transform.position.x, 0f, 1f);

        // With PlayOnStart off, the second object stays put until ForceStart.
        Assert.Equal(new Vector3(3, 3, 3), idle.transform.position);
        later.ForceStart();
        Run(1.1f);
        Assert.Equal(end.transform.position, idle.transform.position);
    }

    [Fact]
    public void WiggleMovesForOnePeriodThenStays()
    {
        // Equal min and max times fix the period at 1 s, so the object moves during the first
        // period and stays put afterwards.
        Wiggle wiggle = Make<Wiggle>(w => { w.Mintime = w.MaxTime = 1f; w.forcepos = 0.5f; });
        Vector3 start = wiggle.transform.position;
        Run(0.3f);
        Assert.NotEqual(start, wiggle.transform.position);
        Run(0.75f);
        Vector3 settled = wiggle.transform.position;
        Run(0.5f);
        Assert.Equal(settled, wiggle.transform.position);
    }

    [Fact]
    public void ShakeReturnsExactlyToBaseRotationAndRepeats()
    {
        Quaternion rest = Quaternion.Euler(10, 45, 0);
        ShakeIt shake = Make<ShakeIt>(s =>
        {
            s.transform.rotation = rest;
            // With a 0.5 s wait and 1 s duration, a shake runs from 0.5 to 1.5 s and the next
            // starts at 2.0 s; the checks at 0.8, 1.7 and 2.3 s fall inside, after and inside
            // again.
            s.minTimeToShake = s.maxTimeToShake = 0.5f;
            s.minDuration = s.maxDuration = 1f;
            s.SinFrequency = 1.5f;
            // szybkoscchamowania is set to 0 for this test.
            s.szybkoscchamowania = 0f;
        });
        Run(0.8f);
        Assert.True(Angle(rest, shake.transform.rotation) > 0.5f);
        Run(0.9f);
        // The rotation must come back to the rest rotation within 0.001° between shakes.
        Assert.True(Angle(rest, shake.transform.rotation) < 1e-3f);
        Run(0.6f);
        Assert.True(Angle(rest, shake.transform.rotation) > 0.5f);
    }

    [Fact]
    public void HendShakeStaysWithinEachCycleForceAndWraps()
    {
        Vector3 origin = new Vector3(1, 2, 3);
        Quaternion rest = Quaternion.Euler(0, 30, 0);
        // Each cycle lasts exactly 1 s, with the curve peaking at half-time; position force is f
        // and rotation force 10·f.
        System.Func<float, Cycle> cycle = f => new Cycle
        {
            CycleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)),
            CurveInCyclePos = 5, CurveInCycleRot = 3, MinRangeSec = 1, MaxRangeSec = 1,
            MinForcePos = f, MaxForcePos = f, MinForceRot = 10 * f, MaxForceRot = 10 * f
        };
        HendShake hand = Make<HendShake>(h =>
        {
            h.transform.position = origin;
            h.transform.rotation = rest;
            h.Cycles = new[] { cycle(0.2f), cycle(1f) };
        });
        float[] maxPos = new float[3], maxRot = new float[3];
        // Ninety Steps are split into three parts of 30, one per cycle; the third part expects the
        // 0.2 force again, so the cycles wrap around.
        for (int frame = 0; frame < 90; frame++)
        {
            Step();
            int part = frame / 30;
            // The first 4 frames of each part are skipped so the tail of the previous cycle does
            // not count toward the next peak.
            if (frame % 30 < 4) continue;
            maxPos[part] = System.Math.Max(maxPos[part], (hand.transform.position - origin).magnitude);
            maxRot[part] = System.Math.Max(maxRot[part], Angle(rest, hand.transform.rotation));
        }
        float[] force = { 0.2f, 1f, 0.2f };
        for (int i = 0; i < 3; i++)
        {
            // Each part's peak must reach at least half its force and stay within it, with a small
            // tolerance.
            Assert.InRange(maxPos[i], 0.5f * force[i], force[i] + 1e-4f);
            Assert.InRange(maxRot[i], 5f * force[i], 10 * force[i] + 0.01f);
        }
    }

    [Fact]
    public void ZombieTurnsFlatTowardPlayerAndStandsOnGroundInReach()
    {
        GameObject player = Obj("player");
        player.tag = "Player";
        player.transform.position = new Vector3(10, 5, 10);
        GameObject ground = Obj("ground");
        ground.tag = "Ground";
        // The box is centred at y = -0.5 with height 1, so the ground's top is at y = 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        ZombieAnimator near = Make<ZombieAnimator>(z => { z.transform.position = new Vector3(0, 1, 0); z.gameObject.AddComponent<Animator>(); });
        ZombieAnimator far = Make<ZombieAnimator>(z => { z.transform.position = new Vector3(0, 4, 0); z.gameObject.AddComponent<Animator>(); });
        // After one frame the zombie 1 unit up snaps down to the ground, while the one 4 units up
        // stays where it is.
        Step();
        Assert.Equal(Vector3.zero, near.transform.position);
        Assert.Equal(new Vector3(0, 4, 0), far.transform.position);
        // Facing ignores height: from the origin toward (10,5,10) the forward is (1,0,1)
        // normalised, and the far zombie likewise faces along (10,0,10).
        Assert.Equal(new Vector3(1, 0, 1).normalized, near.transform.forward);
        Assert.Equal(new Vector3(10, 0, 10).normalized, far.transform.forward);
        Assert.Equal("SlowWalk", near.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void WallClickSpawnsParticleAtHitFacingNormal()
    {
        // The camera sits at x = -10 and turns 90° about y to look along +x at the wall.
        MainCamera(new Vector3(-10, 0, 0), Quaternion.Euler(0, 90, 0));
        GameObject prefab = Obj("spark");
        // Prefab copies carry its Respawn tag, so clearing the tag on the prefab after each click
        // leaves FindGameObjectWithTag to find only a spawned copy.
        prefab.tag = "Respawn";
        prefab.transform.position = new Vector3(50, 50, 50);
        WFX_Demo demo = Obj("demo").AddComponent<WFX_Demo>();
        demo.ParticleExamples = new[] { prefab };
        Make<WFX_Demo_Wall>(w => { w.demo = demo; w.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 10, 10); });
        // A click near the screen corner misses the wall, so no copy is found.
        Click(new Vector3(10, 700, 0));
        Step();
        prefab.tag = "Untagged";
        Assert.Null(GameObject.FindGameObjectWithTag("Respawn"));

        prefab.tag = "Respawn";
        Click(new Vector3(640, 360, 0));
        Step();
        prefab.tag = "Untagged";
        GameObject spawned = GameObject.FindGameObjectWithTag("Respawn");
        // The wall is 1 unit thick in x, so the centre ray hits its face at x = -0.5, and the copy
        // faces along the face's normal.
        Assert.Equal(new Vector3(-0.5f, 0, 0), spawned.transform.position);
        Assert.Equal(new Vector3(-1, 0, 0), spawned.transform.forward);
    }

    [Fact]
    public void LightFlickersAboutEveryTime()
    {
        WFX_LightFlicker flicker = Make<WFX_LightFlicker>(f => f.time = 0.1f);
        int toggles = 0;
        bool was = flicker.light.enabled;
        // Each Step is one frame; toggles are counted whenever the light's enabled state differs
        // from the frame before.
        for (int frame = 0; frame < 90; frame++)
        {
            Step();
            if (flicker.light.enabled != was) toggles++;
            was = flicker.light.enabled;
        }
        // The range leaves slack below the upper count, which is a little above one toggle per 0.1
        // s.
        Assert.InRange(toggles, 25, 31);
    }

    [Fact]
    public void BillboardFacesCurrentCameraAndKeepsAsset()
    {
        Vector3[] original = { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0.5f, 0.5f, 1) };
        Mesh asset = new Mesh { vertices = original };
        Camera cam = MainCamera(Vector3.zero, Quaternion.Euler(20, 60, 0));
        WFX_ParticleMeshBillboard board = Make<WFX_ParticleMeshBillboard>(b =>
        {
            // The renderer's own rotation is set so the check has to undo it.
            b.transform.rotation = Quaternion.Euler(0, 0, 45);
            b.GetComponent<ParticleSystemRenderer>().mesh = asset;
        });
        for (int pass = 0; pass < 2; pass++)
        {
            Step();
            Vector3[] shown = board.GetComponent<ParticleSystemRenderer>().mesh.vertices;
            for (int i = 0; i < original.Length; i++)
                Assert.Equal(Quaternion.Inverse(board.transform.rotation) * (cam.transform.rotation * original[i]), shown[i]);
            // The second pass checks that the billboard follows the camera's new rotation rather
            // than the one it first saw.
            cam.transform.rotation = Quaternion.Euler(-30, 200, 10);
        }
        // The test expects the assigned mesh to keep its original vertices.
        Assert.Equal(original, asset.vertices);
    }
}
