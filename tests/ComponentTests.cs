/*
 * Checks level components one at a time. Each test builds a scene with SceneTest's Scene, or with
 * BallScene, which also returns the player ball placed at the given point. The test sets the
 * component's fields in the setup callback, advances time with Frames or Host.Frame, and then
 * asserts on positions, velocities, children, lights or flags. Objects come from Levels.Make, Box
 * and the local helpers On and Prefab, and copies that spawners make are found as children through
 * the spawner transform's m_children. Several tests turn off the ball's own control with m_enabled
 * = false, or set shared state such as Input.acceleration or the quality level before frames run,
 * so the measured values depend on the component alone.
 */
using UnityEngine;
using System.Linq;
using Xunit;

/// <summary>The components placed in levels, each in a scene that holds what its fields name.</summary>
public class ComponentTests : SceneTest
{
    /// <summary>
    /// Makes a named scene object at _position through Levels.Make and returns the T added to it,
    /// so one call gives the component a test then configures.
    /// </summary>
    static T On<T>(string _name, Vector3 _position) where T : Component
    {
        return Levels.Make(_name, _position).AddComponent<T>();
    }

    /// <summary>
    /// Passes a new named GameObject through Host.Asset and returns its transform for the prefab
    /// fields of spawners and the rope. With _rigidbody it also carries a Rigidbody, whose copy the
    /// SonicSpawner test reads and which the rope test makes kinematic.
    /// </summary>
    static Transform Prefab(string _name, bool _rigidbody = false)
    {
        GameObject go = Host.Asset(new GameObject(_name));
        if (_rigidbody) go.AddComponent<Rigidbody>();
        return go.transform;
    }

    [Fact]
    public void PlayerColorCyclingCyclesOnAHitAndRestoresTheColour()
    {
        PlayerColorCycling cycler = null;
        BallScene(new Vector3(0, 3, 0), () =>
        {
            cycler = Box("Cycler", new Vector3(0, 1, 0), Vector3.one).AddComponent<PlayerColorCycling>();
            cycler.m_onCollision = true;
        });
        GPlayer.SetColor(5);
        // The ball falls from y 3 onto a unit box centred at y 1, whose top is at y 1.5. By frame
        // 40 the hit must have started a cycle that locks colour changes and shows a colour other
        // than 5. Sixty frames later both the lock and colour 5 must be back.
        Frames(40);
        Assert.False(GPlayer.CanChangeColor);
        Assert.NotEqual(5, GPlayer.CurrentPlayerColor);
        Frames(60);
        Assert.True(GPlayer.CanChangeColor);
        Assert.Equal(5, GPlayer.CurrentPlayerColor);
    }

    [Fact]
    public void PlayerSizeGrowResizesTheBallOnAHit()
    {
        PlayerController2 ball = BallScene(new Vector3(0, 3, 0), () =>
        {
            GameObject grow = Box("Grow", new Vector3(0, 1, 0), Vector3.one);
            grow.AddComponent<PlayerColorCycling>();
            grow.AddComponent<PlayerSizeGrow>().m_targetSize = 2;
        });
        Frames(60);
        // After the ball lands on the box, both the diameter the controller reports and the mesh
        // renderer's local scale must equal m_targetSize 2.
        Assert.Equal(2, ball.GetDiameter());
        Assert.Equal(Vector3.one * 2, ball.meshRenderer.transform.localScale);
    }

    [Fact]
    public void PlayerSpeedUpBoostsABallEnteringAlongItsDirection()
    {
        PlayerController2 ball = BallScene(new Vector3(0, 0.5f, 0), () =>
        {
            PlayerSpeedUp boost = Box("Boost", new Vector3(-2, 0.5f, 0), Vector3.one).AddComponent<PlayerSpeedUp>();
            boost.m_direction = new Vector3(-1, 0, 0);
        });
        // With the ball's control off, the set velocity of -3 along x is its only horizontal
        // motion. It carries the ball into the box that spans x -2.5 to -1.5, in the same
        // direction as m_direction.
        ball.m_enabled = false;
        ball.rigidbody.velocity = new Vector3(-3, 0, 0);
        Frames(70);
        // The speed along -x must end between 7.5 and 8.2, so the boost added between 4.5 and 5.2
        // to the starting 3.
        Assert.InRange(-ball.rigidbody.velocity.x, 7.5f, 8.2f);
    }

    [Fact]
    public void PlayerTrailCreatorAttachesOneTrailAfterItsDelay()
    {
        PlayerController2 ball = BallScene(new Vector3(0, 0.5f, 0), () => On<PlayerTrailCreator>("Trail", Vector3.zero).m_trailObject = Prefab("Trail"));
        // After 240 frames the creator must still exist. Within the next 20 it must have attached
        // the trail and removed itself, which places its delay between those two frame counts.
        Frames(240);
        Assert.NotNull(Find<PlayerTrailCreator>());
        Frames(20);
        // Single throws unless exactly one child named Trail(Clone) exists under the ball, and
        // that clone must sit at the ball's own origin.
        Transform trail = ball.transform.m_children.Single(t => t.name == "Trail(Clone)");
        Assert.Equal(Vector3.zero, trail.localPosition);
        Assert.Null(Find<PlayerTrailCreator>());
    }

    [Fact]
    public void DisableGravityHoldsThePlayersGravityOff()
    {
        PlayerController2 ball = BallScene(new Vector3(0, 5, 0), () => On<DisableGravity>("NoGravity", Vector3.zero).m_usePlayer = true);
        ball.m_enabled = false;
        Frames(50);
        Assert.False(ball.rigidbody.useGravity);
        // The ball is at y 5 with its control off, so only gravity gives it vertical velocity. The
        // lower bound of -0.25 allows only a small amount of gravity to act before the component
        // switched it off, far less than 50 frames at 9.81 per second would build up.
        Assert.InRange(ball.rigidbody.velocity.y, -0.25f, 0);
    }

    [Fact]
    public void ObjectConstantForcePushesItsTargetEveryStep()
    {
        ObjectConstantForce force = null;
        Scene(() =>
        {
            force = On<ObjectConstantForce>("Pushed", Vector3.zero);
            // The target is a Rigidbody on the same object with gravity off, so only the pushes
            // change its y velocity. In VelocityChange mode the stub adds them straight to
            // velocity, without dividing by mass.
            force.m_target = force.gameObject.AddComponent<Rigidbody>();
            force.m_target.useGravity = false;
            force.m_strength = 50;
            force.m_mode = ForceMode.VelocityChange;
        });
        Frames(49);
        // After Frames(49) the pushes must add up to exactly m_strength 50, to three decimals.
        // ConstMover below covers one second at its speed over the same frame count.
        Assert.Equal(50, force.m_target.velocity.y, 3);
    }

    [Fact]
    public void AnimateOnPlayerCollisionPlaysItsClipWhenThePlayerHits()
    {
        AnimateOnPlayerCollision anim = null;
        BallScene(new Vector3(0, 3, 0), () =>
        {
            anim = Box("Animated", new Vector3(0, 1, 0), Vector3.one).AddComponent<AnimateOnPlayerCollision>();
            anim.gameObject.AddComponent<Animation>();
            anim.m_clip = new AnimationClip();
        });
        // Nothing plays before any frame runs. Once the ball has hit the box, the clip playing
        // must be the one assigned to m_clip.
        Assert.Null(anim.animation.m_playing);
        Frames(40);
        Assert.Equal(anim.m_clip, anim.animation.m_playing);
    }

    [Fact]
    public void LightTriggerFadesItsLightFlareAndAlphaAfterTheDelay()
    {
        LightTrigger trigger = null;
        BallScene(new Vector3(0, 0.5f, 0), () =>
        {
            trigger = On<LightTrigger>("Trigger", new Vector3(0, 0.5f, 0));
            trigger.m_triggerLight = On<Light>("Light", Vector3.zero);
            trigger.m_triggerLenseFlare = On<LensFlare>("Flare", Vector3.zero);
            trigger.m_triggerRenderer = On<MeshRenderer>("Glass", Vector3.zero);
            trigger.m_intensity = 6;
            trigger.m_flareBrightness = 3;
        });
        // The trigger sits at the ball's starting point, so the two overlap from the start. The
        // light reads 2 before any frame and still reads 2 after 100, so the fade waits out a
        // delay. After 10 more frames it is partway (2.1 to 5.95), and after 40 more it holds
        // exactly m_intensity 6.
        Assert.Equal(2, trigger.m_triggerLight.intensity);
        Frames(100);
        Assert.Equal(2, trigger.m_triggerLight.intensity);
        Frames(10);
        Assert.InRange(trigger.m_triggerLight.intensity, 2.1f, 5.95f);
        Frames(40);
        Assert.Equal(6, trigger.m_triggerLight.intensity);
        Assert.Equal(3, trigger.m_triggerLenseFlare.brightness);
        // The stub Material returns white, alpha 1, for a colour that was never set. An alpha of
        // 0.25 on _Tint therefore shows the component wrote that colour through the renderer's own
        // material copy.
        Assert.Equal(0.25f, trigger.m_triggerRenderer.material.GetColor("_Tint").a);
    }

    [Fact]
    public void BoundsSpawnerSpawnsInItsBoundsOnItsTiming()
    {
        BoundsSpawner spawner = null;
        Scene(() =>
        {
            spawner = On<BoundsSpawner>("Spawner", new Vector3(10, 0, 0));
            spawner.m_spawn = Prefab("Drop");
            spawner.m_bounds = new Bounds(Vector3.zero, new Vector3(1, 2, 3));
            spawner.m_delay = 1;
            spawner.m_randomize = 0.5f;
        });
        Frames(149);
        // The count range 5 to 7 allows for the timing spread from m_randomize. The expected box
        // is twice m_bounds' size around the spawner at (10,0,0), so each spawn may lie up to
        // m_bounds.size from the spawner on each axis: x 9 to 11, y -2 to 2, z -3 to 3.
        Assert.InRange(spawner.transform.m_children.Count, 5, 7);
        Assert.All(spawner.transform.m_children, t => Assert.True(new Bounds(new Vector3(10, 0, 0), new Vector3(2, 4, 6)).Contains(t.position)));
    }

    [Fact]
    public void SonicSpawnerLaunchesSpawnsThatLiveTheirTime()
    {
        SonicSpawner spawner = null;
        Scene(() =>
        {
            spawner = On<SonicSpawner>("Sonic", Vector3.zero);
            spawner.m_spawnObject = Prefab("Ring", true);
            spawner.m_spawnFrequency = 0.5f;
            spawner.m_spawnTTL = 0.7f;
            spawner.m_spawnDirection = Vector3.right;
            spawner.m_spawnTension = 4;
            spawner.m_spawnUseGravity = false;
        });
        Frames(27);
        Transform ring = spawner.transform.m_children.Single();
        // After 27 frames exactly one ring exists. Its x velocity must be m_spawnTension 4 times
        // the unit direction right, and gravity is off for spawns, so nothing else changes it.
        Assert.Equal(4, ring.rigidbody.velocity.x);
        Frames(40);
        // Forty frames later the first ring must have been destroyed under m_spawnTTL, since a
        // destroyed object converts to false. A newer spawn must then be the only child.
        Assert.False(ring);
        Assert.Single(spawner.transform.m_children);
    }

    [Fact]
    public void TimedObjectSpawnerSpawnsOneFallingObjectForFiveSeconds()
    {
        Scene(() =>
        {
            TimedObjectSpawner spawner = On<TimedObjectSpawner>("Spawner", new Vector3(0, 10, 0));
            spawner.m_objects = new[] { Prefab("Meteor") };
            spawner.m_timeOffset = 0.5f;
        });
        Frames(30);
        // Thirty frames in, the spawner must have made its one object and removed itself. The copy
        // carries an AVelocityRigidbody and is scaled to 0.2.
        AVelocityRigidbody meteor = Find<AVelocityRigidbody>();
        Assert.Null(Find<TimedObjectSpawner>());
        Assert.Equal(Vector3.one * 0.2f, meteor.transform.localScale);
        Frames(2);
        // Two frames later its downward speed must be between 90 and 92, far more than gravity's
        // 9.81 per second adds in so few frames. After 250 more frames the object must be gone.
        Assert.InRange(meteor.rigidbody.velocity.y, -92, -90);
        Frames(250);
        Assert.False(meteor);
    }

    [Fact]
    public void CameraShakeShakesTheMainCameraBriefly()
    {
        CameraShake shake = null;
        Scene(() => shake = Levels.MainCamera(Vector3.zero).gameObject.AddComponent<CameraShake>());
        shake.m_shake = true;
        // One frame after m_shake is set, the main camera must be off the origin by at most 0.1.
        // Six frames later the shake is over, so one more frame leaves the position unchanged.
        Host.Frame();
        Vector3 p = Camera.main.transform.position;
        Assert.True(p != Vector3.zero && p.magnitude <= 0.1f);
        Frames(6);
        p = Camera.main.transform.position;
        Host.Frame();
        Assert.Equal(p, Camera.main.transform.position);
    }

    [Fact]
    public void WobbleCameraWobblesAroundItsParent()
    {
        WobbleCamera wobble = null;
        Scene(() =>
        {
            wobble = Levels.MainCamera(Vector3.zero).gameObject.AddComponent<WobbleCamera>();
            wobble.transform.parent = Levels.Make("Rig", new Vector3(0, 0, -10)).transform;
        });
        Vector3 first = wobble.transform.localPosition;
        Frames(30);
        // The rig sits at z -10. The camera's local offset must change over 30 frames yet stay
        // shorter than 3, and a world z below -7 shows the offset is applied relative to the rig.
        Assert.NotEqual(first, wobble.transform.localPosition);
        Assert.True(wobble.transform.localPosition.magnitude < 3);
        Assert.True(wobble.transform.position.z < -7);
    }

    [Fact]
    public void LevelSelectCameraMovesToItsPositionTiltedByTheDevice()
    {
        LevelSelectCamera cam = null;
        Scene(() =>
        {
            cam = Levels.MainCamera(Vector3.zero).gameObject.AddComponent<LevelSelectCamera>();
            cam.m_cameraPosition = new Vector3(0, 0, -5);
        });
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Frames(60);
        // With device tilt x 0.5, after 60 frames the camera must stand at m_cameraPosition raised
        // by 2 in y. Its forward must equal the normalised (0,-2,5), the direction from (0,2,-5)
        // to the world origin, so it is aimed at the origin. Input.acceleration stays set after
        // this test.
        Assert.Equal(new Vector3(0, 2, -5), cam.transform.position);
        Assert.Equal(new Vector3(0, -2, 5).normalized, cam.transform.forward);
    }

    [Fact]
    public void LookAtTargetFacesItsTargetTurnedByTheOffset()
    {
        LookAtTarget look = null;
        Scene(() =>
        {
            look = On<LookAtTarget>("Eye", Vector3.zero);
            look.m_target = Levels.Make("Target", new Vector3(10, 0, 0)).transform;
            look.m_anglesOffset = new Vector3(0, 90, 0);
        });
        // This is checked without a Frames call. Facing the target means looking along +x, and
        // turning that by the 90° y offset gives -z, which is Vector3.back.
        Assert.Equal(Vector3.back, look.transform.forward);
    }

    [Fact]
    public void SmoothCopyRotationEasesTowardTheSource()
    {
        SmoothCopyRotation copy = null;
        Scene(() =>
        {
            copy = On<SmoothCopyRotation>("Copy", Vector3.zero);
            copy.m_copyFrom = Levels.Make("Source", Vector3.zero).transform;
            copy.m_copyFrom.rotation = Quaternion.Euler(0, 90, 0);
        });
        // The first reading, also taken without a Frames call, is 3.6, which is 4% of the 90° gap
        // to the source. After 300 frames the copy must match the source to one decimal.
        Assert.Equal(3.6f, copy.transform.rotation.eulerAngles.y, 2);
        Frames(300);
        Assert.Equal(90, copy.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void ConstMoverMovesAtItsSpeed()
    {
        ConstMover mover = null;
        Scene(() =>
        {
            mover = On<ConstMover>("Mover", Vector3.zero);
            mover.m_direction = Vector3.right;
            mover.m_speed = 2;
        });
        Frames(49);
        // Speed 2 along x must give x = 2 after Frames(49), which is one second of movement for
        // this frame count.
        Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
    }

    [Fact]
    public void RandomDomainWalkerWandersInsideItsDomainAndTurnsFromWalls()
    {
        RandomDomainWalker walker = null;
        Scene(() =>
        {
            walker = On<RandomDomainWalker>("Domain", new Vector3(0, 0, 50));
            walker.m_walker = Levels.Make("Fish", Vector3.zero).transform;
            Box("Wall", new Vector3(0, 0, 58), new Vector3(20, 20, 1));
        });
        // The domain check is a 24-unit cube centred at z 50: x and y from -12 to 12, z from 38 to
        // 62. The fish starts at the origin, outside that cube, so the check after the first frame
        // also requires the walker to have been brought inside. The wall spans z 57.5 to 58.5.
        Vector3 start = walker.m_walker.position;
        for (int i = 0; i < 500; i++)
        {
            Host.Frame();
            Assert.True(new Bounds(new Vector3(0, 0, 50), Vector3.one * 24).Contains(walker.m_walker.position), walker.m_walker.position.ToString());
        }
        Assert.NotEqual(start, walker.m_walker.position);
        walker.m_walker.position = new Vector3(0, 0, 53);
        walker.m_walker.rotation = Quaternion.identity;
        Host.Frame();
        // The fish is placed at z 53 facing +z, 4.5 short of the wall's near face. Its new target
        // must then land between 53.4 and 55.6, in front of the wall.
        Assert.InRange(walker.m_currentTargetPosition.z, 53.4f, 55.6f);
    }

    [Fact]
    public void GhostEyesLookTowardThePlayer()
    {
        GhostEyes eyes = null;
        BallScene(new Vector3(10, 0.5f, 0), () =>
        {
            eyes = On<GhostEyes>("Ghost", new Vector3(0, 0.5f, 0));
            foreach (string side in new[] { "Left", "Right" })
            {
                Transform eye = Levels.Make(side, new Vector3(0, 0.5f, 0)).transform;
                eye.parent = eyes.transform;
                if (side == "Left") eyes.m_leftEyeTransform = eye; else eyes.m_rightEyeTransform = eye;
            }
            eyes.m_eyeSize = new Vector3(0.2f, 0.2f, 0);
        });
        GPlayer.PlayerController.m_enabled = false;
        Frames(2);
        // The ghost is at (0,0.5,0) and the ball at (10,0.5,0) with its control off. Both expected
        // offsets equal the unit direction to the player multiplied axis by axis by m_eyeSize: +x
        // gives (0.2,0,0). The player is then moved straight up with gravity off, so it stays
        // there, and +y gives (0,0.2,0).
        Assert.Equal(new Vector3(0.2f, 0, 0), eyes.m_leftEyeTransform.localPosition);
        GPlayer.PlayerTransform.position = new Vector3(0, 10, 0);
        GPlayer.PlayerController.rigidbody.useGravity = false;
        Host.Frame();
        Assert.Equal(new Vector3(0, 0.2f, 0), eyes.m_rightEyeTransform.localPosition);
    }

    [Fact]
    public void FlickerLightDrawsItsIntensityBetweenMinAndMax()
    {
        FlickerLight flicker = null;
        Scene(() =>
        {
            flicker = On<FlickerLight>("Flicker", Vector3.zero);
            flicker.gameObject.AddComponent<Light>();
            flicker.m_minIntensity = 1;
            flicker.m_maxIntensity = 2;
        });
        // Each of twenty frames reads one intensity. All must lie in [1,2] and more than 10 must
        // differ, so the value changes across frames instead of being set once.
        float[] seen = Enumerable.Range(0, 20).Select(i => { Host.Frame(); return flicker.light.intensity; }).ToArray();
        Assert.All(seen, v => Assert.InRange(v, 1, 2));
        Assert.True(seen.Distinct().Count() > 10);
    }

    [Fact]
    public void SparkTargetLineRunsFromItsSourceToItsTarget()
    {
        SparkTargetLine spark = null;
        Scene(() =>
        {
            spark = On<SparkTargetLine>("Spark", Vector3.zero);
            spark.gameObject.AddComponent<LineRenderer>();
            spark.m_target = Levels.Make("Target", new Vector3(10, 0, 0)).transform;
        });
        Vector3[] line = spark.GetComponent<LineRenderer>().m_positions;
        // The line has 11 points running from the source at the origin to the target at (10,0,0).
        // The last point must be exactly the target, while the first and middle points may stray
        // from (0,0,0) and (5,0,0) by up to 0.87 and 0.44.
        Assert.Equal(11, line.Length);
        Assert.Equal(new Vector3(10, 0, 0), line[10]);
        Assert.True(Vector3.Distance(line[0], Vector3.zero) <= 0.87f && Vector3.Distance(line[5], new Vector3(5, 0, 0)) <= 0.44f);
    }

    [Fact]
    public void CenterOfMassSetterSetsTheRigidbodysCentre()
    {
        CenterOfMassSetter setter = null;
        Scene(() =>
        {
            setter = On<CenterOfMassSetter>("Heavy", Vector3.zero);
            setter.gameObject.AddComponent<Rigidbody>();
            setter.m_position = new Vector3(0, -1, 0);
        });
        // Read without a Frames call, so m_position must already be applied once Scene returns.
        Assert.Equal(new Vector3(0, -1, 0), setter.rigidbody.centerOfMass);
    }

    [Fact]
    public void SwarmElementsKeepMovingAndHalveAtMediumQuality()
    {
        Swarm swarm = null;
        // Quality is set before the scene is built, so the swarm makes its elements at medium
        // quality; the next assertion requires 5 of them.
        GOptions.SetQuality((int)GOptions.QUALITY.MEDIUM);
        Scene(() =>
        {
            swarm = On<Swarm>("Swarm", Vector3.zero);
            swarm.m_swarmElement = Prefab("Bird");
        });
        Assert.Equal(5, swarm.transform.m_children.Count);
        Vector3[] before = swarm.transform.m_children.Select(t => t.position).ToArray();
        Frames(100);
        // The Select index pairs each child with its own earlier position, so every one of the 5
        // must have moved more than 0.1 in 100 frames. The pairing relies on the child order
        // staying the same.
        Assert.All(swarm.transform.m_children.Select((t, i) => Vector3.Distance(t.position, before[i])), d => Assert.True(d > 0.1f));
    }

    [Fact]
    public void ASwarmElementKeepsItsSecondNeighbourWhenANearerOneFollows()
    {
        Swarm swarm = null;
        Scene(() =>
        {
            swarm = On<Swarm>("Swarm", Vector3.zero);
            swarm.m_swarmElement = Prefab("Bird");
            swarm.m_swarmAmount = 3;
        });
        swarm.transform.m_children[0].localPosition = new Vector3(10, 0, 0);
        swarm.transform.m_children[1].localPosition = new Vector3(5, 0, 0);
        swarm.transform.m_children[2].localPosition = new Vector3(9, 0, 0);
        // Seen from the bird at x 10, the nearer neighbour at 9 comes later in child order than
        // the one at 5. One frame with this layout must add nothing to Host.Exceptions.
        Host.Frame();
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RopeGeneratorHangsAChainDrawnByItsLine()
    {
        RopeGenerator rope = null;
        Scene(() =>
        {
            Levels.MainCamera(new Vector3(0, 0, -10));
            rope = On<RopeGenerator>("Rope", new Vector3(0, 5, 0));
            rope.m_ropeStartPrefab = Prefab("RopeStart", true);
            rope.m_ropeStartPrefab.gameObject.AddComponent<HingeJoint>();
            rope.m_ropeElementPrefab = Prefab("RopeElement", true);
            rope.m_ropeElementPrefab.gameObject.AddComponent<CapsuleCollider>().height = 0.5f;
            rope.m_ropeElementPrefab.gameObject.AddComponent<CharacterJoint>();
            // Both prefabs are kinematic, so the stub's Step neither moves them nor pushes them
            // apart where capsules touch. Their positions stay where the generator placed them.
            rope.m_ropeElementPrefab.rigidbody.isKinematic = rope.m_ropeStartPrefab.rigidbody.isKinematic = true;
            rope.m_lineRenderer = rope.gameObject.AddComponent<LineRenderer>();
            rope.elementCount = 4;
        });
        // The children are an anchor named RopeAnchor plus the chain. The first link hangs from
        // the anchor's body by its HingeJoint, and each later link hangs from the one before it by
        // its CharacterJoint.
        Transform[] chain = rope.transform.m_children.Where(t => t.name != "RopeAnchor").ToArray();
        Assert.Equal(rope.transform.m_children.Single(t => t.name == "RopeAnchor").rigidbody, chain[0].hingeJoint.connectedBody);
        for (int i = 1; i < chain.Length; i++)
        {
            Assert.Equal(chain[i - 1].rigidbody, chain[i].GetComponent<CharacterJoint>().connectedBody);
            // Links step down by 0.5, the capsule height, from the rope's y of 5: link i is at 5 -
            // 0.5·i, so link 4, the end element, is at y 3.
            Assert.Equal(new Vector3(0, 5 - 0.5f * i, 0), chain[i].position);
        }
        Assert.Equal(rope.endElement, chain[4]);
        // The line renderer's points must equal the chain positions, in chain order.
        Assert.Equal(chain.Select(t => t.position), rope.m_lineRenderer.m_positions);
    }
}
