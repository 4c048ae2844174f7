/*
 * Tests trigger zones that switch, reset or swap objects, and a turret that picks targets. Boxes
 * with colliders are moved into or out of trigger colliders, and frames are played for contacts to
 * register. Each zone helper places its object 10 units above its zone, so moving it down by 10
 * makes contact and moving it up by 10 breaks it. Zones in one test sit 100 units apart so they
 * never see each other's objects.
 */
using UnityEngine;
using Xunit;
using Type = OverlapToActivate.ActivationType;

public class OverlapTests : SceneTest
{
    /// <summary>
    /// Builds a door in the given state, a trigger zone at x that drives it with the given timings,
    /// and a box 10 units above the zone.
    /// </summary>
    static (GameObject door, GameObject box) DoorZone(float x, Type type, bool state, bool doorActive, float hold = 0, float delayOn = 0, float delayOff = 0)
    {
        var door = new GameObject("Door");
        door.SetActive(doorActive);
        var zone = Make<OverlapToActivate>(new Vector3(x, 0, 0), z =>
        {
            z.objectToActivate = door;
            z.activationType = type;
            z.initialStateToSet = state;
            z.requiredHoldToStart = hold;
            z.delayBeforeActivation = delayOn;
            z.delayBeforeDeactivation = delayOff;
        });
        zone.gameObject.AddComponent<Collider>().isTrigger = true;
        return (door, Box(new Vector3(x, 10, 0)));
    }

    [Fact]
    public void OverlapToActivateSwitchesItsObjectByActivationType()
    {
        // Four zones are set up. One holds its door off only while overlapped, with a 0.25 second
        // release delay. One assigns on and one toggles on. The last assigns on only after a 0.25
        // second hold and a 0.2 second delay.
        var (whileDoor, whileBox) = DoorZone(0, Type.SetStateWhileOverlappedThenUnset, false, true, delayOff: 0.25f);
        var (assignDoor, assignBox) = DoorZone(100, Type.AssignStateOnOverlap, true, false);
        var (toggleDoor, toggleBox) = DoorZone(200, Type.ToggleStateOnOverlap, true, false);
        var (heldDoor, heldBox) = DoorZone(300, Type.AssignStateOnOverlap, true, false, hold: 0.25f, delayOn: 0.2f);
        Play(1);

        foreach (var box in new[] { whileBox, assignBox, toggleBox, heldBox })
            box.transform.position += new Vector3(0, -10, 0);
        Play(2);
        Assert.False(whileDoor.activeSelf);
        Assert.True(assignDoor.activeSelf);
        Assert.True(toggleDoor.activeSelf);
        // The held door is expected off after two frames and after six, and on only after the
        // seventh.
        Assert.False(heldDoor.activeSelf);
        Play(4);
        Assert.False(heldDoor.activeSelf);
        Play(1);
        Assert.True(heldDoor.activeSelf);

        // The held box stays in its zone; only the other three leave.
        foreach (var box in new[] { whileBox, assignBox, toggleBox })
            box.transform.position += new Vector3(0, 10, 0);
        Play(3);
        // After the box leaves, the delayed release keeps the door off through three frames and
        // lets it return on within two more.
        Assert.False(whileDoor.activeSelf);
        Play(2);
        Assert.True(whileDoor.activeSelf);
        Assert.True(assignDoor.activeSelf);
        // Assign and toggle keep their doors on after the box leaves.
        Assert.True(toggleDoor.activeSelf);

        // Re-entering the toggle zone flips its door off.
        toggleBox.transform.position += new Vector3(0, -10, 0);
        Play(2);
        Assert.False(toggleDoor.activeSelf);
    }

    [Fact]
    public void OverlapToActivateStartsTheHoldAgainAfterABrokenTouch()
    {
        var (door, box) = DoorZone(0, Type.AssignStateOnOverlap, true, false, hold: 0.25f);
        Play(1);

        // Three frames of touch are not enough. After the box leaves and comes back, the door
        // stays off for four frames and turns on at the fifth, so the hold is counted again from
        // the new touch.
        box.transform.position = Vector3.zero;
        Play(3);
        box.transform.position = new Vector3(0, 10, 0);
        Play(2);
        box.transform.position = Vector3.zero;
        Play(4);
        Assert.False(door.activeSelf);
        Play(1);
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void OverlapToResetTransformPutsBackWhatTouchesIt()
    {
        // Both objects record their start through PersonalTransformHistory. The zone at the origin
        // accepts any object, while the one at y = 50 accepts only the player.
        var player = Make<PersonalTransformHistory>(new Vector3(10, 0, 0)).gameObject;
        player.AddComponent<Collider>();
        var other = Make<PersonalTransformHistory>(new Vector3(-10, 0, 0)).gameObject;
        other.AddComponent<Collider>();
        Make<OverlapToResetTransform>(Vector3.zero).gameObject.AddComponent<Collider>().isTrigger = true;
        Make<OverlapToResetTransform>(new Vector3(0, 50, 0), z => z.specificObject = player).gameObject.AddComponent<Collider>().isTrigger = true;
        Play(1);

        // The player is moved and turned into the open zone, and the other object is moved into
        // the player-only zone.
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        other.transform.position = new Vector3(0, 50.5f, 0);
        Play(1);

        // The player is expected back at its start position and rotation. The other object is not
        // the specific object, so it is left where it is.
        Near(new Vector3(10, 0, 0), player.transform.position);
        Near(Vector3.forward, player.transform.forward);
        Near(new Vector3(0, 50.5f, 0), other.transform.position);
    }

    [Fact]
    public void OverlapToSwapObjectsTradesPlacesOnce()
    {
        // Builds a swap zone at x for A and B with the given options and a trigger collider.
        OverlapToSwapObjects Zone(float x, GameObject a, GameObject b, bool replace = false, bool both = true, bool align = false)
        {
            var zone = Make<OverlapToSwapObjects>(new Vector3(x, 0, 0), z =>
            {
                z.objectA = a;
                z.objectB = b;
                z.replaceWithObject = replace;
                z.bidirectional = both;
                z.attemptCameraAlign = align;
            });
            zone.gameObject.AddComponent<Collider>().isTrigger = true;
            return zone;
        }
        // A waits above the zone, and B, turned 90 degrees, stands further above. A entering
        // should trade positions and rotations with B.
        var a = Box(new Vector3(0, 10, 0));
        var b = Box(new Vector3(0, 20, 0));
        b.transform.rotation = Quaternion.Euler(0, 90, 0);
        Zone(0, a, b);
        var replaced = Box(new Vector3(100, 10, 0));
        var replacement = Box(new Vector3(100, 20, 0));
        replacement.SetActive(false);
        // With replacement on, the inactive replacement takes the place of the entering object,
        // which is deactivated.
        Zone(100, replaced, replacement, replace: true);
        var oneWayA = Box(new Vector3(200, 10, 0));
        var oneWayB = Box(new Vector3(200, 20, 0));
        // This zone swaps one way only, so B entering is expected to trigger no swap.
        Zone(200, oneWayA, oneWayB, both: false);
        var viewer = Box(new Vector3(300, 10, 0));
        var viewerCam = new GameObject("Cam").AddComponent<Camera>();
        viewerCam.transform.SetParent(viewer.transform);
        viewerCam.transform.localRotation = Quaternion.Euler(20, 0, 0);
        var partner = Box(new Vector3(300, 20, 0));
        var partnerCam = new GameObject("Cam").AddComponent<Camera>();
        partnerCam.transform.SetParent(partner.transform);
        // The viewer's camera is pitched 20 degrees; after the swap the partner's camera is
        // expected to carry that pitch.
        Zone(300, viewer, partner, align: true);
        Play(1);

        a.transform.position = Vector3.zero;
        replaced.transform.position = new Vector3(100, 0, 0);
        oneWayB.transform.position = new Vector3(200, 0, 0);
        viewer.transform.position = new Vector3(300, 0, 0);
        Play(1);
        Near(Vector3.zero, b.transform.position);
        Near(Vector3.forward, b.transform.forward);
        Near(new Vector3(0, 20, 0), a.transform.position);
        Near(new Vector3(1, 0, 0), a.transform.forward);
        Near(new Vector3(200, 0, 0), oneWayB.transform.position);
        Near(new Vector3(200, 10, 0), oneWayA.transform.position);
        Assert.Equal(20, partnerCam.transform.rotation.eulerAngles.x, 3);

        // Three more frames with B now inside the zone cause no swap back.
        Play(3);
        Near(Vector3.zero, b.transform.position);
        Assert.True(replacement.activeSelf);
        Assert.False(replaced.activeSelf);
        Near(new Vector3(100, 0, 0), replacement.transform.position);

        // B leaving and entering again swaps once more: B moves to A's place at (0, 20, 0), and A
        // moves to the origin that B held.
        b.transform.position = new Vector3(0, 30, 0);
        Play(1);
        b.transform.position = Vector3.zero;
        Play(1);
        Near(Vector3.zero, a.transform.position);
        Near(new Vector3(0, 20, 0), b.transform.position);
    }

    [Fact]
    public void TurretFaceTracksTheNearestTargetInRangeAndMask()
    {
        // Builds a turret with range 20, a layer mask, a turn speed in degrees per second, a lead
        // time and the hold setting.
        TurretFace Turret(float x, int mask, float leading = 0, float speed = 90, bool hold = true) =>
            Make<TurretFace>(new Vector3(x, 0, 0), t =>
            {
                t.holdTargetUntilExit = hold;
                t.layerMask = mask;
                t.castRadiusMax = 20;
                t.rotateSpeed = speed;
                t.leading = leading;
            });
        GameObject Target(Vector3 position)
        {
            var target = Box(position);
            target.layer = 8;
            return target;
        }
        // Targets on layer 8 sit 10 and 15 units away. A nearer box at 3 units is on the default
        // layer, which the mask excludes.
        var near = Target(new Vector3(10, 0, 0));
        var far = Target(new Vector3(0, 0, -15));
        Box(new Vector3(0, 0, 3));
        var turret = Turret(0, 1 << 8);
        // This turret only sees layer 9, so it is expected to find nothing.
        var blind = Turret(0, 1 << 9);
        var runner = Make<Mover>(new Vector3(1000, 0, 10), m => m.globalVelocity = new Vector3(10, 0, 0)).gameObject;
        runner.AddComponent<Collider>();
        runner.layer = 8;
        // The runner moves 10 units per second along x. With a lead of 0.5 seconds, both turrets
        // are expected to aim 5 units ahead of it, and their turn speed of 10000 leaves no turning
        // lag.
        var leader = Turret(1000, 1 << 8, leading: 0.5f, speed: 10000);
        var repicker = Turret(1000, 1 << 8, leading: 0.5f, speed: 10000, hold: false);

        Play(3);
        Assert.True(turret.getBoolSignal());
        Assert.Same(near, turret.getGameObjectSignal());
        // Starting from yaw 0, three frames at 90 degrees per second turn the turret 27 degrees
        // toward the near target.
        Assert.Equal(27, turret.transform.rotation.eulerAngles.y, 3);
        Assert.Null(blind.getGameObjectSignal());
        Assert.False(blind.getBoolSignal());
        var aim = runner.transform.position + new Vector3(5, 0, 0) - leader.transform.position;
        Near(aim.normalized, leader.transform.forward);
        Near(aim.normalized, repicker.transform.forward);

        // Moved to 30, past the range of 20, the near target is dropped. The bool signal goes
        // false on the first frame, and the far target is picked on the next.
        near.transform.position = new Vector3(30, 0, 0);
        Play(1);
        Assert.False(turret.getBoolSignal());
        Play(1);
        Assert.Same(far, turret.getGameObjectSignal());
        // Resetting the bool signal is expected to clear the target too.
        turret.resetBoolSignal();
        Assert.Null(turret.getGameObjectSignal());
    }
}
