/*
 * Tests a level manager fed by composed string sets, which enters named levels in order, keeps a
 * single instance and clears the scene of all but persistent objects. Also tests a level that
 * applies its colours, spawns its prefabs once into a container and registers itself as current.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Wires a Level and one crate spawn at (3, 0, 1), turned 90 degrees about y, while the level
    /// object is inactive, then activates it.
    /// </summary>
    static (Level level, SpawnRef spawn) BuildLevel()
    {
        var crate = Prefab("Crate");
        var level = new GameObject("Level");
        level.SetActive(false);
        var spawn = new GameObject("Spawn").AddComponent<SpawnRef>();
        spawn.prefab = crate;
        spawn.transform.position = new Vector3(3, 0, 1);
        spawn.transform.rotation = Quaternion.Euler(0, 90, 0);
        spawn.transform.parent = level.transform;
        var component = level.AddComponent<Level>();
        component.spawns = new[] { spawn };
        component.ambientLightColor = Color.green;
        component.backgroundFillColor = Color.gray;
        level.SetActive(true);
        return (component, spawn);
    }

    [Fact]
    public void LevelManagerEntersLevelsFromItsSetAndKeepsWhatPersists()
    {
        var manager = new GameObject("Manager");
        manager.SetActive(false);
        var pick = manager.AddComponent<StringSet>();
        pick.uuid = "pick";
        pick.strings = new[] { "One" };
        var set = manager.AddComponent<ComposedStringSet>();
        set.uuid = "levels-to-play";
        set.composeOnAwake = false;
        // The "/pick" entry is expected to expand to the "One" held by the set with uuid pick,
        // giving the level list One, Two.
        set.strings = new[] { "/pick", "Two" };
        var levels = manager.AddComponent<LevelManager>();
        var loads = "";
        // Appends each level name as its load starts, recording both the order and the timing of
        // loads.
        levels.levelStartLoadListener = () => loads += levels.currentLevelName + ";";
        manager.SetActive(true);
        // This second manager is expected to be destroyed, leaving the first as the instance.
        var second = Make<LevelManager>(Vector3.zero);
        var kept = Make<PersistAfterLevelUnload>(Vector3.zero);
        var loose = new GameObject("Loose");
        Make<Camera>(Vector3.zero);
        var (level, spawn) = BuildLevel();
        Play(1);

        Assert.Equal(new[] { "One", "Two" }, levels.levels);
        Assert.True(second == null);
        Assert.Same(levels, LevelManager.instance);
        Assert.True(levels.HasNextLevel());

        var spawned = level.spawnContainer.transform;
        // Entering a level is expected to deactivate the current level and run the load listener
        // at once, without spawning. The next frame then destroys the old spawn container and the
        // unmarked object, keeping the manager and the PersistAfterLevelUnload object.
        levels.EnterLevel(0);
        Assert.False(level.gameObject.activeSelf);
        Assert.False(spawn.didSpawn);
        Assert.Equal("One;", loads);
        Play(1);
        Assert.True(spawned == null);
        Assert.True(loose == null);
        Assert.True(kept != null);
        Assert.True(levels != null);

        // Two is the last entry, so after entering it there is no next level.
        levels.EnterNextLevel();
        Assert.Equal("One;Two;", loads);
        Assert.False(levels.HasNextLevel());
    }

    [Fact]
    public void LevelAppliesColoursSpawnsOnceAndBecomesCurrent()
    {
        var camera = Make<Camera>(Vector3.zero);
        var (level, spawn) = BuildLevel();
        Play(1);

        Assert.Equal(Color.green, RenderSettings.ambientLight);
        Assert.Equal(Color.gray, camera.backgroundColor);
        Assert.Same(level, Level.current);
        var container = level.spawnContainer.transform;
        Assert.Same(level.transform, container.parent);
        foreach (Transform crate in container)
        {
            Assert.Equal("Crate(Clone)", crate.name);
            Near(new Vector3(3, 0, 1), crate.position);
            Near(new Vector3(1, 0, 0), crate.forward);
        }
        // Calling SpawnIn again still leaves a single crate, so a spawn adds its prefab only once.
        spawn.SpawnIn(level.spawnContainer);
        Assert.Single(container);

        RenderSettings.ambientLight = Color.white;
        camera.backgroundColor = Color.red;
        // Copying reads the live ambient light and camera background back into the level's fields.
        level.CopyFromCurrentColors();
        Assert.Equal(Color.white, level.ambientLightColor);
        Assert.Equal(Color.red, level.backgroundFillColor);
    }
}
