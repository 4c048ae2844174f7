using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene, so the tests run one at a time, each from a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        StandIn.ClearScene();
    }

    /// <summary>Builds an object as a scene file holds it: inactive, the component's fields set, then activated.</summary>
    protected static T Make<T>(Vector3 position, Action<T> set = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = position;
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static GameObject Box(Vector3 position, bool trigger = false)
    {
        var go = new GameObject("Box");
        go.transform.position = position;
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }

    /// <summary>An object under an inactive holder: it runs nothing, and its copies are active.</summary>
    protected static GameObject Prefab(string name)
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var prefab = new GameObject(name);
        prefab.transform.parent = holder.transform;
        return prefab;
    }

    protected static void Play(int frames, float deltaTime = 0.1f)
    {
        for (var i = 0; i < frames; i++)
            StandIn.PlayFrame(deltaTime);
    }

    protected static string Logged(Action action)
    {
        var before = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return log.ToString();
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, was {actual}");
    }
}
