/*
 * Tests random-chance components, a clamped float stat, a cast-driven activator, an interactable
 * base and an object switcher. Each one is built inactive through Make, run for whole frames of
 * 0.1 seconds by Play, and then checked by its effect on the scene. Random outcomes are pinned
 * either by extreme odds or by sizes large enough that a chance failure is negligible. Destroyed
 * objects are detected by comparing them with null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = CastReactionActivate.ActivationType;

public class ChanceAndCastTests : SceneTest
{
    [Fact]
    public void ChanceDisableOnStartDisablesByItsOdds()
    {
        var fallback = new GameObject("Fallback");
        fallback.SetActive(false);
        // Odds of 100 and -1 sit at the two ends, so the outcome is not random. The test expects
        // the first object to switch itself off and turn on its inactive fallback, and the second
        // to stay active.
        var always = Make<ChanceDisableOnStart>(Vector3.zero, c => { c.odds = 100; c.fallback = fallback; });
        var never = Make<ChanceDisableOnStart>(Vector3.zero, c => c.odds = -1);

        Assert.False(always.gameObject.activeSelf);
        Assert.True(fallback.activeSelf);
        Assert.True(never.gameObject.activeSelf);
    }

    [Fact]
    public void ChanceSpawnSpawnsAlignedIntoItsContainer()
    {
        var crate = Prefab("Crate");
        var container = new GameObject("Container");
        // The spawner stands at x = 5 and is turned 90 degrees about y after activation but before
        // the first frame. The crate is therefore expected at (5, 0, 0) facing +x, the forward of
        // that rotation, and the spawner itself is expected to be gone afterwards.
        var spawner = Make<ChanceSpawn>(new Vector3(5, 0, 0), s => { s.possibleSpawns = new[] { crate }; s.container = container; });
        spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Using its own object as container, this spawner is expected to survive with its one
        // crate as a child, unlike the spawner above.
        var own = Make<ChanceSpawn>(Vector3.zero, s => { s.possibleSpawns = new[] { crate }; s.container = s.gameObject; });
        // A chance of 0 is expected to spawn nothing while the spawner is still destroyed. Having
        // no container set, it adds nothing to the Single check below.
        var none = Make<ChanceSpawn>(Vector3.zero, s => { s.possibleSpawns = new[] { crate }; s.chanceOfSpawning = 0; });
        var log = Logged(() => Play(1));

        var spawned = Assert.Single(container.transform.Cast<Transform>());
        Assert.Equal("Crate(Clone)", spawned.name);
        Near(new Vector3(5, 0, 0), spawned.position);
        Near(new Vector3(1, 0, 0), spawned.forward);
        Assert.True(spawner == null);
        Assert.Contains("I have decided to live instead", log);
        Assert.True(own != null);
        Assert.Single(own.transform.Cast<Transform>());
        Assert.True(none == null);
    }

    [Fact]
    public void ChanceUtilsShufflesIntoPermutations()
    {
        // Fifty elements make an unchanged order after a shuffle so unlikely (one in 50 factorial)
        // that the NotEqual checks below are effectively deterministic.
        var array = Enumerable.Range(0, 50).ToArray();
        var list = array.ToList();

        var arrayClone = ChanceUtils.GetShuffledClone(array);
        var listClone = ChanceUtils.GetShuffledClone(list);
        // The sources are compared with the untouched range first, so the clones must be new
        // collections. Sorting each clone back to the source proves it holds the same elements, so
        // it is a permutation.
        Assert.Equal(Enumerable.Range(0, 50), array);
        Assert.Equal(Enumerable.Range(0, 50), list);
        Assert.Equal(array, arrayClone.OrderBy(i => i));
        Assert.Equal(array, listClone.OrderBy(i => i));
        Assert.NotEqual(array, arrayClone);
        Assert.NotEqual(list, listClone);
    }

    [Fact]
    public void ClampedFloatStatClampsEverySetAndIncrements()
    {
        var heard = new List<(float, float)>();
        var stat = Make<ClampedFloatStat>(Vector3.zero, s =>
        {
            s.max = 10;
            s.defaultValue = 4;
            s.incrementsPerSecond = 30;
            s.listener = (now, last, _) => heard.Add((now, last));
        });
        // The first frame is expected to report the default as (now 4, last 0). The two sets that
        // follow clamp to the max and to 0, reporting (10, 4) and (0, 10).
        Play(1);
        stat.value = 15;
        stat.value = -3;
        // With 30 increments per second, one 0.1 second frame raises 0 to 3, checked to four
        // decimals. Four more frames would add 12, but the value is expected to stop at the max of
        // 10.
        stat.applyIncrements = true;
        Play(1);
        Assert.Equal(3, stat.value, 4);
        Play(4);

        Assert.Equal(10, stat.value);
        // The increment frames may add further entries, so only the first three are compared.
        Assert.Equal(new[] { (4f, 0f), (10f, 4f), (0f, 10f) }, heard.Take(3));
    }

    [Fact]
    public void CastReactionActivateSwitchesItsObjectByActivationType()
    {
        (GameObject door, CastReactionActivate reaction) Reaction(Type type, bool state, bool doorActive, float hold = 0, float delayOn = 0, float delayOff = 0)
        {
            // Builds a door in the given active state and a reaction targeting it, with all timing
            // fields set before the reaction activates.
            var door = new GameObject("Door");
            door.SetActive(doorActive);
            return (door, Make<CastReactionActivate>(Vector3.zero, r =>
            {
                r.objectToActivate = door;
                r.activationType = type;
                r.initialStateToSet = state;
                r.requiredHoldToStart = hold;
                r.delayBeforeActivation = delayOn;
                r.delayBeforeDeactivation = delayOff;
            }));
        }
        // Five reactions run side by side. One holds the state only while hit, with a 0.25 second
        // release delay. One assigns and one toggles. Another assigns only after a 0.25 second
        // hold plus a 0.2 second delay. The last holds while hit, but its 5 second release delay
        // is cut short by disabling it.
        var (whileDoor, whileCast) = Reaction(Type.SetStateWhileCastHitThenUnset, true, false, delayOff: 0.25f);
        var (assignDoor, assignCast) = Reaction(Type.AssignStateOnCastHit, true, false);
        var (toggleDoor, toggleCast) = Reaction(Type.ToggleStateOnCastHit, true, false);
        var (heldDoor, heldCast) = Reaction(Type.AssignStateOnCastHit, true, false, hold: 0.25f, delayOn: 0.2f);
        var (disabledDoor, disabledCast) = Reaction(Type.SetStateWhileCastHitThenUnset, true, false, delayOff: 5);
        var casts = new[] { whileCast, assignCast, toggleCast, heldCast, disabledCast };
        Play(1);

        foreach (var cast in casts)
            cast.onCastStart();
        Play(1);
        Assert.True(whileDoor.activeSelf);
        Assert.True(assignDoor.activeSelf);
        Assert.True(toggleDoor.activeSelf);
        // The held door is expected off after one frame and after five, and on only after the
        // sixth.
        Assert.False(heldDoor.activeSelf);
        Play(4);
        Assert.False(heldDoor.activeSelf);
        Play(1);
        Assert.True(heldDoor.activeSelf);

        foreach (var cast in casts)
            cast.onCastEnd();
        // Disabling the reaction during its 5 second release delay is expected to switch its door
        // off at once, without any frame being played.
        disabledCast.gameObject.SetActive(false);
        Assert.False(disabledDoor.activeSelf);
        // The 0.25 second release delay is expected to keep the door on through three frames and
        // let it go off on the fourth.
        Play(3);
        Assert.True(whileDoor.activeSelf);
        Play(1);
        Assert.False(whileDoor.activeSelf);
        // Assign and toggle ignore the end of a cast, so both doors stay on.
        Assert.True(assignDoor.activeSelf);
        Assert.True(toggleDoor.activeSelf);

        // A second cast start on the toggle flips its door back off.
        toggleCast.onCastStart();
        Play(1);
        Assert.False(toggleDoor.activeSelf);
    }

    /// <summary>
    /// Reports InUse for every requestor, so getStateDescription switches to descriptionWhenInUse.
    /// </summary>
    class Busy : CastReactionInteractable
    {
        public override InteractableStatus getStatus(GameObject requestor = null) => InteractableStatus.InUse;
    }

    [Fact]
    public void CastReactionInteractableDescribesItsStatusAndWarnsOnInteract()
    {
        var free = Make<CastReactionInteractable>(Vector3.zero);
        var busy = Make<Busy>(Vector3.zero, b => b.descriptionWhenInUse = "busy");

        Assert.Equal("use", free.getStateDescription());
        Assert.Equal("busy", busy.getStateDescription());
        // The base class is expected to log this text when interact is called on it.
        Assert.Contains("No interaction defined for CastReactionInteractable", Logged(() => free.interact()));
    }

    [Fact]
    public void ActivateAnonSetsOnStartAndTheOppositeOnDisable()
    {
        // Each switcher drives its own target to inactive; only the onlySetOnce flag differs
        // between the two.
        ActivateAnon Anon(GameObject target, bool once) => Make<ActivateAnon>(Vector3.zero, a =>
        {
            a.target = target;
            a.resultingState = false;
            a.onlySetOnce = once;
        });
        var onceTarget = new GameObject("Once");
        var repeatTarget = new GameObject("Repeat");
        var once = Anon(onceTarget, true);
        var repeat = Anon(repeatTarget, false);
        // After the first frame the target is expected off.
        Play(1);
        Assert.False(onceTarget.activeSelf);

        foreach (var anon in new[] { once, repeat })
        {
            // Disabling the switcher is expected to set the opposite state, turning its target
            // back on. The target is then switched off by hand and the switcher cycled on and off
            // once more.
            anon.gameObject.SetActive(false);
            Assert.True(anon.target.activeSelf);
            anon.target.SetActive(false);
            anon.gameObject.SetActive(true);
            anon.gameObject.SetActive(false);
        }
        // That second disable turns the target back on only for the repeating switcher; the
        // once-only switcher leaves it off.
        Assert.False(onceTarget.activeSelf);
        Assert.True(repeatTarget.activeSelf);
    }
}
