/*
 * Tests flocking, wrapping, motion, growth, random placement, a real-time camera and transform
 * history. Each is built through Make and advanced by Play in 0.1 second frames. Expected
 * positions are derived from the rates and that frame time, and compared within the 0.001
 * tolerance of Near.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class MotionTests : SceneTest
{
    [Fact]
    public void BoidFlockSpawnsItsBoidsAndSteersThemBackInsideTheBounds()
    {
        var prefab = Prefab("Boid");
        // The Boid goes onto the prefab while its holder is inactive, so it runs nothing until
        // copied.
        prefab.AddComponent<Boid>().maxSteerDelta = 0.5f;
        var flock = Make<BoidFlock>(Vector3.zero, f =>
        {
            f.boidPrefab = prefab;
            f.startCount = 6;
            f.startRadius = 2;
            // Six boids are set against a limit of four boid updates per frame.
            f.maxBoidUpdatesPerFrame = 4;
            f.bounds = new Bounds(Vector3.zero, Vector3.one * 10);
        });
        var empty = Make<BoidFlock>(Vector3.zero);
        Play(1);

        var boids = flock.transform.Cast<Transform>().Select(t => t.GetComponent<Boid>()).ToArray();
        Assert.Equal(6, boids.Length);
        // Spawns are expected within the start radius of 2, with 10 percent slack.
        Assert.All(boids, b => Assert.InRange(b.transform.localPosition.magnitude, 0, 2.2f));
        Assert.Empty(empty.transform.Cast<Transform>());

        var stray = boids[0];
        // The stray is placed at x = 8, outside bounds that reach only x = 5, and set moving
        // further out. Within 100 frames it is expected to reach an x inside the bounds at least
        // once.
        stray.transform.position = stray.cachedPos = new Vector3(8, 0, 0);
        stray.velocity = new Vector3(2, 0, 0);
        var minX = float.MaxValue;
        for (var frame = 0; frame < 100; frame++)
        {
            var before = boids.Select(b => b.transform.position).ToArray();
            Play(1);
            Assert.All(boids, b => Assert.InRange(b.velocity.magnitude, 0, b.maxSpeed + 1e-4f));
            // Each frame must move a boid by exactly its new velocity times the 0.1 second frame
            // time, with speed never above maxSpeed.
            Assert.All(boids, b => Near(before[Array.IndexOf(boids, b)] + b.velocity * 0.1f, b.transform.position));
            minX = Math.Min(minX, stray.transform.position.x);
        }
        Assert.InRange(minX, -5, 5);
    }

    [Fact]
    public void BoidCohesionSteersTowardTheNeighbourCentre()
    {
        // Only cohesion counts here; the neighbour sits 19 units along x.
        var boid = Make<Boid>(Vector3.zero, b => b.separationWeight = b.alignmentWeight = 0);
        var other = Make<Boid>(new Vector3(19, 0, 0), b => b.cachedPos = new Vector3(19, 0, 0));
        boid.velocity = new Vector3(0, 0, 2);

        boid.flock(new List<Boid> { boid, other }, new Bounds(Vector3.zero, Vector3.one * 100));
        // The expected (2, 0, -2) equals (2, 0, 0) minus the current velocity (0, 0, 2).
        Near(new Vector3(2, 0, -2), boid.acceleration);
    }

    [Fact]
    public void BoundsWrapBringsTargetsBackFromTheOppositeSide()
    {
        var target = new GameObject("Target").transform;
        var wrap = new GameObject("Wrap");
        wrap.SetActive(false);
        wrap.transform.position = new Vector3(10, 0, 0);
        // With scale 2, the 4-unit bounds cover 8 world units around x = 10: from 6 to 14 in x and
        // from -4 to 4 in z. A target at x = 15 wraps back by 8 to 7, and one at z = -21 forward
        // by three times 8 to 3.
        wrap.transform.localScale = new Vector3(2, 2, 2);
        var component = wrap.AddComponent<BoundsWrap>();
        component.bounds = new Bounds(Vector3.zero, new Vector3(4, 4, 4));
        component.targets = new[] { target };
        wrap.SetActive(true);
        Play(1);

        target.position = new Vector3(15, 0, -21);
        Play(1);
        Near(new Vector3(7, 0, 3), target.position);
    }

    [Fact]
    public void MoverExpandAndRandomOffsetMoveAndGrow()
    {
        var mover = Make<Mover>(Vector3.zero, m =>
        {
            m.globalVelocity = new Vector3(0, 1, 0);
            m.relativeVelocity = new Vector3(0, 0, 2);
        });
        // The 90 degree turn points local forward along +x. Over five frames (0.5 s), the relative
        // velocity of 2 moves the mover 1 in x and the global velocity moves it 0.5 in y.
        mover.transform.rotation = Quaternion.Euler(0, 90, 0);
        var grown = new GameObject("Grown").transform;
        Make<Expand>(Vector3.zero, e =>
        {
            e.target = grown;
            // Starting from scale 1, growth of (1, 2, 0) per second over 0.5 seconds gives (1.5,
            // 2, 1).
            e.rate = new Vector3(1, 2, 0);
        });
        // Started at (1, 1, 1), an x offset in [2, 3] lands in [3, 4], the fixed y offset of -1
        // lands on 0, and z is expected in [1, 1.5].
        var offset = Make<RandomOffsetOnStart>(Vector3.one, r =>
        {
            r.xMin = 2;
            r.xMax = 3;
            r.yMin = r.yMax = -1;
            r.zMax = 0.5f;
        });
        Play(5);

        Near(new Vector3(1, 0.5f, 0), mover.transform.position);
        Near(new Vector3(1.5f, 2, 1), grown.localScale);
        var p = offset.transform.position;
        Assert.InRange(p.x, 3, 4);
        Assert.Equal(0, p.y, 5);
        Assert.InRange(p.z, 1, 1.5f);
    }

    [Fact]
    public void CameraMoveBacksAwayAlongItsForwardWithRealTime()
    {
        var camera = Make<Example_10_CameraMove>(new Vector3(5, 0, 0));
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        Play(1);
        var first = camera.transform.position;
        // The sleep makes real time pass between the two frames, so the second position must
        // differ even though Play's frame time is fixed.
        Thread.Sleep(50);
        Play(1);
        var second = camera.transform.position;

        Assert.InRange(first.x, -5, 5);
        // Turned to face +x, the camera is expected to stay on the x axis.
        Near(new Vector3(first.x, 0, 0), first);
        Assert.NotEqual(first.x, second.x);
    }

    [Fact]
    public void PersonalTransformHistoryRestoresWhatItRecorded()
    {
        var history = Make<PersonalTransformHistory>(new Vector3(1, 0, 0));
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(10, 0, 0);
        var local = Make<PersonalTransformHistory>(new Vector3(11, 0, 0), h => h.recordAsLocalCoordinates = true);
        local.transform.SetParent(parent);
        var resetting = Make<PersonalTransformHistory>(new Vector3(1, 0, 0), h => h.resetOnDisable = true);
        Play(1);

        var t = history.transform;
        t.position = new Vector3(2, 0, 0);
        t.rotation = Quaternion.Euler(0, 90, 0);
        // Storing after the start entry makes this index 1, which the restore below uses.
        history.StoreCurrentTransform();
        t.position = new Vector3(3, 0, 0);
        history.RestoreTransformAtIndex(1);
        Near(new Vector3(2, 0, 0), t.position);
        history.RestoreTransformToStart();
        Near(new Vector3(1, 0, 0), t.position);
        Near(Vector3.forward, t.forward);
        history.ResetTransformAndHistory();
        // After the reset the history is expected to be empty, so even the start entry is out of
        // range.
        Assert.Throws<ArgumentOutOfRangeException>(() => history.RestoreTransformToStart());

        parent.position = new Vector3(20, 0, 0);
        local.transform.localPosition = new Vector3(5, 0, 0);
        local.RestoreTransformToStart();
        // The start was recorded as local (1, 0, 0) under the parent at x = 10. With the parent
        // moved to 20, the restore lands at 21.
        Near(new Vector3(21, 0, 0), local.transform.position);

        // Disabling is expected to restore the start each time, checked twice from different
        // positions.
        foreach (var x in new[] { 4f, 6f })
        {
            resetting.transform.position = new Vector3(x, 0, 0);
            resetting.gameObject.SetActive(false);
            Near(new Vector3(1, 0, 0), resetting.transform.position);
            resetting.gameObject.SetActive(true);
        }
    }
}
