// The engine's stand-in for the renderer and the editor: nothing is drawn. What the scripts hand
// the renderer (material values, particles, mesh triangles) is kept so that it can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first camera on an active object.</summary>
        public static Camera main => StandIn.components.OfType<Camera>().FirstOrDefault(c => c.gameObject.live);
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material => own ??= new Material();
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();

        public void SetVector(string name, Vector3 value) => vectors[name] = value;

        public Vector3 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : Vector3.zero;
    }

    public static class DynamicGI
    {
        public static void UpdateMaterials(Renderer renderer)
        {
        }
    }

    public class ParticleSystem : Component
    {
        Particle[] particles = new Particle[0];

        public struct Particle
        {
            public Vector3 position;
            public Color startColor;
            public float startSize;
            public float remainingLifetime;
        }

        public void SetParticles(Particle[] particles, int size) => this.particles = particles.Take(size).ToArray();

        /// <summary>Each frame the particles age by deltaTime, and those with no lifetime left are gone.</summary>
        void Update()
        {
            for (var i = 0; i < particles.Length; i++)
                particles[i].remainingLifetime -= Time.deltaTime;
            particles = particles.Where(p => p.remainingLifetime > 0).ToArray();
        }

        public int GetParticles(Particle[] particles)
        {
            var n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }
    }

    public class Mesh : Object
    {
        int[] indices = new int[0];
        readonly Dictionary<int, List<Vector2>> uvs = new Dictionary<int, List<Vector2>>();

        /// <summary>Get and set copy the array.</summary>
        public int[] triangles { get => (int[])indices.Clone(); set => indices = (int[])value.Clone(); }

        public void GetUVs(int channel, List<Vector2> uvs)
        {
            uvs.Clear();
            if (this.uvs.TryGetValue(channel, out var kept))
                uvs.AddRange(kept);
        }

        public void SetUVs(int channel, List<Vector2> uvs) => this.uvs[channel] = new List<Vector2>(uvs);

        internal Mesh Copy()
        {
            var copy = new Mesh { name = name, indices = indices };
            foreach (var channel in uvs)
                copy.uvs[channel.Key] = new List<Vector2>(channel.Value);
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh own;

        /// <summary>On first use, replaces the shared mesh with this filter's own copy.</summary>
        public Mesh mesh => own ??= sharedMesh = sharedMesh.Copy();
    }

    /// <summary>Draws nothing: OnDrawGizmos is the editor's and is never called.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarningFormat(string format, params object[] args) => Console.WriteLine(string.Format(format, args));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Every object not kept by DontDestroyOnLoad is destroyed at the end of the frame. Scenes
        /// are engine assets and are not written, so nothing is loaded in their place.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var go in StandIn.objects.Where(go => go.transform.parent == null && !go.kept))
                Object.Destroy(go);
        }
    }
}
