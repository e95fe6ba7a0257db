/*
 * Tests the Water component and the Geometry helpers it uses. The built mesh is checked for its
 * counts, its radius of 30, closure and outward winding. A falling body is checked for making
 * ripples that later settle. Icosahedron, Subdivide and the polar conversions are checked
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaterTests : Scene
{
    [Fact]
    public void BuildsSphere()
    {
        var w = Add<Water>("W");
        w.gameObject.AddComponent<MeshRenderer>();
        Engine.Step();
        var m = w.GetComponent<MeshFilter>().sharedMesh;
        var v = m.vertices;
        var t = m.triangles;
        // A closed triangulated sphere has V = F/2 + 2 by Euler's formula, so 2420 triangles give
        // 1212 vertices.
        Assert.Equal((2420, 1212, 1212), (t.Length / 3, v.Length, m.uv.Length));
        Assert.All(v, p => Assert.Equal(30, p.magnitude, 3));
        // Closed: each directed edge once, and its reverse too.
        var e = t.Select((a, i) => (a, t[i / 3 * 3 + (i + 1) % 3])).ToHashSet();
        // Equal counts mean no directed edge repeats.
        Assert.True(e.Count == t.Length && e.All(x => e.Contains((x.Item2, x.a))));
        for (int i = 0; i < t.Length; i += 3)
        {
            // The edge cross product points the same way as the vertex from the centre, so each
            // face winds outward.
            Assert.True(Vector3.Dot(Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]), v[t[i]]) > 0);
        }
    }

    [Fact]
    public void Ripples()
    {
        var w = Add<Water>("W", new Vector3(100, 0, 0));
        w.gameObject.AddComponent<MeshRenderer>();
        w.Subdivisions = 1;
        w.Damping = 0.1f; // settles in fewer frames
        Sphere(w, 30, true);
        // The body starts touching the top of the radius-30 sphere and falls at 60 per second.
        var b = Add<Rigidbody>("B", new Vector3(100, 31, 0));
        Sphere(b, 1);
        b.velocity = new Vector3(0, -60, 0);
        Engine.Step();
        var m = w.GetComponent<MeshFilter>().sharedMesh;
        var v = m.vertices;
        // These are the north and south pole vertices in mesh space, unaffected by the x offset of
        // 100.
        int top = Array.FindIndex(v, p => p == new Vector3(0, 30, 0)), end = Array.FindIndex(v, p => p == new Vector3(0, -30, 0));
        float R(int i) => m.vertices[i].magnitude;
        Engine.Run(5);
        // The top dents first while the bottom is still at rest.
        Assert.True(R(top) < 27 && R(end) > 29.99f);
        Engine.Run(14);
        Assert.True(R(end) < 29);
        Engine.Run(47); // the body has left at the bottom
        // After the bottom dents, it bulges past 33.
        Assert.True(R(end) > 33);
        Engine.Run(100);
        // Once settled, every vertex stays within 0.05 of 30 for 40 frames.
        for (int i = 0; i < 40; i++, Engine.Step())
        {
            Assert.All(m.vertices, p => Assert.InRange(p.magnitude, 29.95f, 30.05f));
        }
    }

    [Fact]
    public void SphereGeometry()
    {
        var v = new List<Vector3>();
        var t = new List<int>();
        var uv = new List<Vector2>();
        Geometry.Icosahedron(v, t, uv);
        // 60 indices make 20 triangles.
        Assert.Equal((12, 60, 12), (v.Count, t.Count, uv.Count));
        for (int i = 0; i < 60; i++)
        {
            // Every icosahedron edge has length 2.
            Assert.Equal(2, (v[t[i]] - v[t[i / 3 * 3 + (i + 1) % 3]]).magnitude, 4);
        }
        Geometry.Subdivide(v, t, true);
        // 12 vertices plus 30 edge midpoints give 42; 80 triangles give 240 indices.
        Assert.Equal((42, 240), (v.Count, t.Count));
        Assert.Equal(new Vector2(0, 90), Geometry.CartesianToPolar(Vector3.right));
        Assert.Equal(new Vector2(-90, 0), Geometry.CartesianToPolar(Vector3.up));
        // Converting to polar and back gives the unit vector in the same direction.
        Assert.All(v, p => Assert.True((Geometry.PolarToCartesian(Geometry.CartesianToPolar(p)) - p.normalized).magnitude < 1e-5f));
    }
}
