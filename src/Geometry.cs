/*
 * Builds and refines triangle meshes for spheres, and converts between points and yaw/pitch
 * angles. Icosahedron fills empty lists with the twelve-corner base solid and one angle coordinate
 * per vertex. Subdivide then splits every triangle into four, appending edge midpoints to the same
 * vertex list and replacing the index list in place. Midpoints are plain averages, so new vertices
 * sit inside the surface until the caller moves them outward.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Geometry
{
    static int GetMidpointIndex
    (
        Dictionary<Vector2, int> midpointIndices,
        List<Vector3> vertices,
        int i0,
        int i1
    )
    {
        // Ordering the pair makes edge (3,7) and edge (7,3) produce the same key.
        Vector2 key = new Vector2(Mathf.Min(i0, i1), Mathf.Max(i0, i1));

        int midpointIndex;

        if ( !midpointIndices.TryGetValue(key, out midpointIndex) )
        {
            Vector3 v0 = vertices[i0];
            Vector3 v1 = vertices[i1];
            Vector3 midpoint = (v0 + v1) / 2f;

            // An equal midpoint already in the list is reused, so two triangles sharing an edge
            // share one new vertex instead of duplicating it.
            if ( vertices.Contains(midpoint) )
            {
                midpointIndex = vertices.IndexOf(midpoint);
            }
            else
            {
                midpointIndex = vertices.Count;
                vertices.Add(midpoint);
            }
        }

        return midpointIndex;
    }

    public static void Subdivide(List<Vector3> vectors, List<int> indices, bool removeSourceTriangles)
    {
        var midpointIndices = new Dictionary<Vector2, int>();
        // A capacity of four times the input fits the four child triangles; kept source triangles
        // are added before them.
        var triangles = new List<int>(indices.Count * 4);

        if ( !removeSourceTriangles )
            triangles.AddRange(indices);

        // Only complete triples are read, and a trailing one or two indices are dropped. Example:
        // 60 indices (20 triangles) become 240, or 300 when the source triangles are kept.
        for ( int i = 0; i < indices.Count - 2; i += 3 )
        {
            int i0 = indices[i + 0];
            int i1 = indices[i + 1];
            int i2 = indices[i + 2];

            int im01 = GetMidpointIndex(midpointIndices, vectors, i0, i1);
            int im12 = GetMidpointIndex(midpointIndices, vectors, i1, i2);
            int im20 = GetMidpointIndex(midpointIndices, vectors, i2, i0);

            // Three corner triangles plus the middle one, each wound in the same order as the
            // source triangle.
            triangles.AddRange(new int[] { 
                i0, im01, im20,
                i1, im12, im01,
                i2, im20, im12, 
                im20, im01, im12
            });
        }

        indices.Clear();
        indices.AddRange(triangles);
    }

    public static void Icosahedron( List<Vector3> vertices, List<int> indices, List<Vector2> uvs )
    {
        // These indices assume the vertices start at position zero, so the vertex list must be
        // empty on entry.
        indices.AddRange( new int[] {
            0, 11, 5,
            0, 5, 1,
            0, 1, 7,
            0, 7, 10,
            0, 10, 11,
            1, 5, 9,
            5, 11, 4,
            11, 10, 2,
            10, 7, 6,
            7, 1, 8,
            3, 9, 4,
            3, 4, 2,
            3, 2, 6,
            3, 6, 8,
            3, 8, 9,
            4, 9, 5,
            2, 4, 11,
            6, 2, 10,
            8, 6, 7,
            9, 8, 1
        } );

        // Golden ratio; the corners are the cyclic arrangements of (0, ±1, ±t), all at distance
        // sqrt(1 + t²) from the origin rather than unit length.
        float t = ( 1f + Mathf.Sqrt( 5f ) ) / 2f;

        vertices.AddRange( new Vector3[] {
            new Vector3( -1f,  t,  0f ),
            new Vector3(  1f,  t,  0f ),
            new Vector3( -1f, -t,  0f ),
            new Vector3(  1f, -t,  0f ),
            new Vector3(  0f, -1f,  t ),
            new Vector3(  0f,  1f,  t ),
            new Vector3(  0f, -1f, -t ),
            new Vector3(  0f,  1f, -t ),
            new Vector3(  t,  0f, -1f ),
            new Vector3(  t,  0f,  1f ),
            new Vector3( -t,  0f, -1f ),
            new Vector3( -t,  0f,  1f )
        } );

        // Rebuilt over the whole vertex list so there is exactly one entry per vertex.
        uvs.Clear();

        for ( int i = 0; i < vertices.Count; i++ )
        {
            uvs.Add( CartesianToPolar( vertices[ i ] ) );
        }
    }

    public static Vector2 CartesianToPolar( Vector3 point )
    {
        Vector2 polar = new Vector2();

        // Yaw around Y is measured from +Z, and pitch from the horizontal with up negative, both
        // in degrees. Example: (1,0,0) gives (0,90) and (0,1,0) gives (-90,0).
        polar.y = Mathf.Atan2( point.x, point.z );
        polar.x = Mathf.Atan2( -point.y, new Vector2( point.x, point.z ).magnitude );
        polar *= Mathf.Rad2Deg;

        return polar;
    }

    public static Vector3 PolarToCartesian( Vector2 polar )
    {
        // Rotating forward by the pitch and yaw reverses CartesianToPolar and always returns a
        // unit-length point.
        Vector3 origin = new Vector3( 0, 0, 1 );
        Quaternion rotation = Quaternion.Euler( polar.x, polar.y, 0 );

        Vector3 point = rotation * origin;

        return point;
    }
}
