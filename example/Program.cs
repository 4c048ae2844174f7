// The host's part: builds a small scene in code, as a scene file would hold it (objects built
// inactive, fields set, then activated), plays frames with the engine stand-in and prints the result.
using System;
using UnityEngine;

static class Program
{
    static T Make<T>(string name, Vector3 position, Action<T> set, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.transform.parent = parent;
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    static void Play(float seconds)
    {
        // Steps in fixed frames of 0.05 s, so Play(1) runs about 20 frames.
        for (var t = 0f; t < seconds; t += 0.05f)
            StandIn.PlayFrame(0.05f);
    }

    static void Main()
    {
        // The manager takes its level list from its ComposedStringSet; "/openers" draws from a StringSet.
        var manager = new GameObject("LevelManager");
        // Stays inactive until all three components are added and filled, so none of them is
        // enabled with empty fields.
        manager.SetActive(false);
        var openers = manager.AddComponent<StringSet>();
        openers.uuid = "openers";
        openers.strings = new[] { "Meadow", "Canyon" };
        openers.shuffleOnAwake = true;
        var levelSet = manager.AddComponent<ComposedStringSet>();
        levelSet.uuid = "levels-to-play";
        levelSet.strings = new[] { "/openers", "Finale" };
        var levels = manager.AddComponent<LevelManager>();
        manager.SetActive(true);
        StandIn.PlayFrame(0.05f);
        levels.EnterLevel(0);
        StandIn.PlayFrame(0.05f);
        Console.WriteLine($"Level entered: {levels.currentLevelName} ({levels.currentLevelNum + 1} of {levels.levels.Length}), next: {levels.HasNextLevel()}");

        // Scene files are not written, so the level's objects are built here.
        Make<Camera>("Camera", new Vector3(0, 2, -10), c => c.backgroundColor = Color.gray);
        // The templates sit under an inactive parent. They keep activeSelf true but are not active
        // in the hierarchy, so they stay out of play, while Instantiate gives each clone their
        // activeSelf of true.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var crate = new GameObject("Crate");
        crate.transform.parent = prefabs.transform;
        var boid = new GameObject("Boid");
        boid.AddComponent<Boid>();
        boid.transform.parent = prefabs.transform;

        var level = new GameObject("Level");
        // Stays inactive while its spawn child and fields are set, as the manager did.
        level.SetActive(false);
        var spawn = Make<SpawnRef>("CrateSpawn", new Vector3(3, 0, 3), s => s.prefab = crate, level.transform);
        var levelComponent = level.AddComponent<Level>();
        levelComponent.spawns = new[] { spawn };
        levelComponent.ambientLightColor = Color.white;
        level.SetActive(true);

        var flock = Make<BoidFlock>("Flock", new Vector3(0, 5, 20), f =>
        {
            f.boidPrefab = boid;
            f.startCount = 5;
            f.startRadius = 3;
            f.bounds = new Bounds(new Vector3(0, 5, 20), Vector3.one * 10);
        });

        var door = new GameObject("Door");
        door.SetActive(false);
        var zone = Make<OverlapToActivate>("DoorZone", new Vector3(0, 0, 5), z =>
        {
            z.objectToActivate = door;
            z.initialStateToSet = true;
        });
        zone.transform.localScale = new Vector3(2, 2, 2);
        zone.gameObject.AddComponent<Collider>().isTrigger = true;

        // At scale 1 the target's box spans x -4.5..-3.5, y -0.5..0.5 and z 4.5..5.5. It already
        // lies within the zone's y and z ranges, so it overlaps the zone only while its centre x
        // is within -1.5..1.5.
        var target = Make<Mover>("Target", new Vector3(-4, 0, 5), m => m.globalVelocity = new Vector3(1, 0, 0));
        target.gameObject.layer = 8;
        target.gameObject.AddComponent<Collider>();
        var turret = Make<TurretFace>("Turret", Vector3.zero, t =>
        {
            // 1 << 8 is 256, the bit for the target's layer 8. OverlapSphere keeps a collider only
            // when (1 << layer) & mask is non-zero, so DoorZone on layer 0 is left out.
            t.layerMask = 1 << 8;
            t.castRadiusMax = 20;
            t.rotateSpeed = 90;
        });

        var doorStates = "";
        // Samples the door after each played second, six samples in all, so the printout shows in
        // which second it changed.
        for (var second = 1; second <= 6; second++)
        {
            Play(1);
            doorStates += $" {second}s: {(door.activeSelf ? "open" : "shut")};";
        }

        foreach (Transform spawned in levelComponent.spawnContainer.transform)
            Console.WriteLine($"Spawned: {spawned.name} at {spawned.position}, in level {Level.current.name}");
        var boids = "";
        foreach (Transform b in flock.transform)
            boids += " " + b.position;
        Console.WriteLine($"Flock boids:{boids}");
        Console.WriteLine($"Door, as the target passed through its zone:{doorStates}");
        Console.WriteLine($"Turret target: {(turret.getBoolSignal() ? turret.getGameObjectSignal().name : "none")} at {target.transform.position}, facing {turret.transform.forward}");
    }
}
