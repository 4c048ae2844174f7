/*
 * Tests components that feed rendering. One writes its object's world position into its material
 * each frame. A particle grid places one particle per cell. A third replaces a mesh's triangles
 * with random picks from the original indices.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RenderingTests : SceneTest
{
    [Fact]
    public void UpdateWorldPosHandsItsPositionToItsOwnMaterialEachFrame()
    {
        // The renderer is added before the component while the object is inactive, so it is
        // present when the component starts. The second copy, made without any renderer, only has
        // to run through the frames without failing.
        var go = new GameObject("Wire");
        go.SetActive(false);
        go.transform.position = new Vector3(1, 2, 3);
        var renderer = go.AddComponent<Renderer>();
        go.AddComponent<Example_9_UpdateWorldPos>();
        go.SetActive(true);
        Make<Example_9_UpdateWorldPos>(Vector3.zero);
        Play(3);

        Near(new Vector3(1, 2, 3), renderer.material.GetVector("_V_WIRE_ObjectWorldPos"));
        go.transform.position = new Vector3(4, 5, 6);
        Play(1);
        Near(new Vector3(4, 5, 6), renderer.material.GetVector("_V_WIRE_ObjectWorldPos"));
    }

    [Fact]
    public void ParticleGrid3DSetsOneParticlePerCell()
    {
        ParticleGrid3D grid = null;
        var log = Logged(() =>
        {
            grid = Make<ParticleGrid3D>(Vector3.zero, g =>
            {
                // The fractional 2.9 cells count as 2, so there are 2 × 2 × 3 = 12 particles.
                // Positions start at minus half the grid size, (-1, -2, -0.75), with z varying
                // fastest. Particle 2 is the third z step at 0.25, and particle 11 is the last
                // cell.
                g.numCells = new Vector3(2.9f, 2, 3);
                g.cellSpacing = new Vector3(1, 2, 0.5f);
                g.color = new Color(1, 0, 0.2f, 1);
                g.particleSize = 0.3f;
            });
            Play(1);
        });

        var particles = new ParticleSystem.Particle[20];
        Assert.Equal(12, grid.GetComponent<ParticleSystem>().GetParticles(particles));
        Near(new Vector3(-1, -2, -0.75f), particles[0].position);
        Near(new Vector3(-1, -2, 0.25f), particles[2].position);
        Near(new Vector3(0, 0, 0.25f), particles[11].position);
        Assert.All(particles.Take(12), p => Assert.Equal((0.3f, new Color(1, 0, 0.2f, 1)), (p.startSize, p.startColor)));
        // The log is expected to hold the colour in hex; blue at 0.2 of 255 is 51, which is hex
        // 33.
        Assert.Contains("FF0033FF", log);
    }

    [Fact]
    public void RandomTrianglesPicksNewTrianglesFromTheOriginalIndices()
    {
        var shared = new Mesh { triangles = Enumerable.Range(100, 30).ToArray() };
        var go = new GameObject("Shuffled");
        go.SetActive(false);
        var filter = go.AddComponent<MeshFilter>();
        filter.sharedMesh = shared;
        var shuffler = go.AddComponent<RandomTriangles>();
        shuffler.minNumTriangles = 2;
        shuffler.maxNumTriangles = 5;
        go.SetActive(true);
        Play(4);

        var triangles = filter.mesh.triangles;
        // Between 6 and 12 indices are expected, making whole triangles, all taken from the
        // original 100 to 129.
        Assert.InRange(triangles.Length, 6, 12);
        Assert.Equal(0, triangles.Length % 3);
        Assert.All(triangles, i => Assert.InRange(i, 100, 129));
        // The shared mesh keeps its indices, and the filter is expected to hold a different mesh.
        Assert.Equal(Enumerable.Range(100, 30), shared.triangles);
        Assert.NotSame(shared, filter.sharedMesh);
    }
}
