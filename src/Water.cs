/*
 * Simulates a spherical water surface as damped springs on mesh vertices, deforming the mesh each
 * visible frame, and lets rigidbodies splash it by entering or leaving the trigger. Awake builds
 * or reuses the mesh and then merges indices that share a position into one Vertex keyed by that
 * position, with neighbours taken from the triangles. Simulate steps each spring, spreads height
 * differences between neighbours, and writes each height outward to every index at that position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Water : UniqueMesh
{
    protected void Awake ()
    {
        renderer = GetComponent <MeshRenderer>();

        GenerateBaseMesh ();
        GenerateConnections ();
    }

    protected void Update ()
    {
        if (!renderer.isVisible)
        {
            return;
        }

        Simulate ();
    }

    public void Simulate ()
    {
        foreach (var vertex in vertices.Values)
        {
            // This is a spring toward height 0 with damping; height moves with the old velocity
            // before the velocity is updated.
            float force = -Tension * vertex.Height - Damping * vertex.Velocity;

            vertex.Height += vertex.Velocity;
            vertex.Velocity += force;
        }

        // Each pass has two loops: all deltas are computed from the current heights before any
        // height changes, so the dictionary order does not change the heights within a pass.
        for (int j = 0; j < Passes; ++j)
        {
            foreach (var vertex in vertices.Values)
            {
                for (int i = 0; i < vertex.Connections.Count; ++i)
                {
                    var other = vertices [vertex.Connections [i]];

                    vertex.Deltas [i] = Spread * (vertex.Height - other.Height);

                    other.Velocity += vertex.Deltas [i];
                }
            }

            foreach (var vertex in vertices.Values)
            {
                for (int i = 0; i < vertex.Connections.Count; ++i)
                {
                    var other = vertices [vertex.Connections [i]];

                    other.Height += vertex.Deltas [i];
                }
            }
        }

        foreach (var item in vertices.Keys)
        {
            var vertex = vertices [item];

            // Displacement is clamped to half the vertex's distance from the center, so a vertex
            // at 30 is limited to ±15.
            Vector3 position = item + item.normalized * Mathf.Clamp (vertex.Height, -item.magnitude / 2, item.magnitude / 2);

            foreach (var index in vertex.Vertices)
            {
                positions [index] = position;
            }
        }

        mesh.vertices = positions;
    }

    protected void OnTriggerEnter (Collider c)
    {
        var body = c.transform.GetComponent <Rigidbody> ();

        if (body != null)
        {
            var vertex = FindClosestVertex (transform.InverseTransformPoint (c.transform.position));

            float force = body.velocity.magnitude;
            // The splash is shared among the vertex and its connection entries. A neighbour
            // appears once for each triangle it shares with the vertex, so a shared neighbour is
            // counted more than once.
            force /= vertex.Connections.Count + 1;
            force *= ForceModifier;

            // Entering pushes the surface inward with negative velocity; leaving pulls it outward
            // by the same rule.
            ApplyForceToNeighbours (vertex, -force);
        }
    }

    protected void OnTriggerExit (Collider c)
    {
        var body = c.transform.GetComponent <Rigidbody> ();

        if (body != null)
        {
            var vertex = FindClosestVertex(transform.InverseTransformPoint(c.transform.position));

            float force = body.velocity.magnitude;
            force /= vertex.Connections.Count + 1;
            force *= ForceModifier;

            ApplyForceToNeighbours (vertex, force);
        }
    }

    private Vertex FindClosestVertex(Vector3 p)
    {
        // This is a linear scan over all unique positions in object space.
        float distance = float.MaxValue;
        var result = Vector3.zero;

        foreach (var item in vertices.Keys)
        {
            float d = (p - item).magnitude;

            if (distance > d)
            {
                distance = d;
                result = item;
            }
        }

        return vertices [result];
    }

    private void ApplyForceToNeighbours (Vertex vertex, float force)
    {
        vertex.Velocity += force;

        for (int i = 0; i < vertex.Connections.Count; i++)
        {
            vertices[vertex.Connections[i]].Velocity += force;
        }
    }

    private void GenerateBaseMesh ()
    {
        // A mesh that already has vertices is reused as it is; otherwise an icosahedron is
        // subdivided and projected onto a sphere of Radius.
        if (mesh.vertexCount > 0)
        {
            positions = mesh.vertices;
        }
        else
        {
            var list = new List <Vector3>();
            var triangles = new List <int> ();
            var uvs = new List <Vector2> ();

            Geometry.Icosahedron (list, triangles, uvs);

            mesh.vertices = list.ToArray ();
            mesh.triangles = triangles.ToArray ();
            mesh.uv = uvs.ToArray ();

            MeshHelper.Subdivide (mesh, Subdivisions + 1);

            list = mesh.vertices.ToList ();

            for (int i = 0; i < list.Count; i++)
            {
                list [i] = list [i].normalized * Radius;
            }

            mesh.vertices = list.ToArray();
            mesh.RecalculateNormals ();
            mesh.RecalculateBounds ();

            mesh.Optimize ();
            positions = mesh.vertices;
        }
    }

    private void GenerateConnections ()
    {
        vertices = new Dictionary<Vector3, Vertex> ();

        var triangles = mesh.triangles;

        for (int i = 0; i < triangles.Length; ++i)
        {
            // c and d are the other two corners of index i's triangle in winding order; for
            // example, i = 4 gives m = 3, c = 5 and d = 3.
            int a = i, m = i / 3 * 3;
            int c = (i + 1) % 3 + m, d = (i + 2) % 3 + m;

            a = triangles [a];
            c = triangles [c];
            d = triangles [d];

            // Keying by position merges indices that share a position into one simulated point, so
            // they move together.
            var key = positions [a];
            Vertex vertex;

            if (!vertices.ContainsKey (key))
            {
                vertex = new Vertex ();
                vertices [key] = vertex;
                vertex.Connections = new List <Vector3> ();
                vertex.Vertices = new List<int> ();
            }
            else
            {
                vertex = vertices [key];
            }

            vertex.Vertices.Add (a);

            vertex.Connections.Add (positions [c]);
            vertex.Connections.Add (positions [d]);
        }

        foreach (var vertex in vertices.Values)
        {
            // There is one delta slot per connection entry, and Simulate reuses it on every pass.
            vertex.Deltas = new float[vertex.Connections.Count];
        }
    }

    public float Radius = 30f;
    public int Subdivisions = 10;

    public float ForceModifier = 0.2f;
    public float Damping = 0.03f;
    public float Tension = 0.025f;
    public float Spread = 0.01f;
    public int Passes = 2;

    private Renderer renderer;
    private Vector3[] positions;
    private Dictionary <Vector3, Vertex> vertices;
}

/// <summary>
/// Holds the simulation state for one unique position. Vertices lists the mesh indices at that
/// position, Connections the neighbour positions used as dictionary keys, and Deltas the scratch
/// values for spreading along each connection.
/// </summary>
[System.Serializable]
public class Vertex
{
    public float Height;
    public float Velocity;

    public List<int> Vertices;
    public List<Vector3> Connections;

    public float[] Deltas;
}
