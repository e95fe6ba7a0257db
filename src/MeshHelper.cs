/*
 * Refines a mesh in place: Subdivide cuts every edge into level equal parts and splits every
 * triangle into level × level smaller ones, wound like their source. Points on a shared edge are
 * made once and shared by both triangles; vertices and uvs are interpolated across each triangle.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MeshHelper
{
    public static void Subdivide( Mesh mesh, int level )
    {
        var vertices = new List<Vector3>( mesh.vertices );
        var uvs = new List<Vector2>( mesh.uv );
        var source = mesh.triangles;
        var triangles = new List<int>( source.Length * level * level );
        var edgePoints = new Dictionary<Vector3, int>();

        for ( int i = 0; i < source.Length - 2; i += 3 )
        {
            int[] corner = { source[ i ], source[ i + 1 ], source[ i + 2 ] };

            // grid[a, b] is the point a steps along the edge to the second corner and b steps
            // along the edge to the third.
            var grid = new int[ level + 1, level + 1 ];

            for ( int a = 0; a <= level; a++ )
            {
                for ( int b = 0; a + b <= level; b++ )
                {
                    grid[ a, b ] = GetPoint( vertices, uvs, edgePoints, corner, a, b, level );
                }
            }

            for ( int a = 0; a < level; a++ )
            {
                for ( int b = 0; a + b < level; b++ )
                {
                    triangles.AddRange( new int[] { grid[ a, b ], grid[ a + 1, b ], grid[ a, b + 1 ] } );

                    if ( a + b + 1 < level )
                    {
                        triangles.AddRange( new int[] { grid[ a + 1, b ], grid[ a + 1, b + 1 ], grid[ a, b + 1 ] } );
                    }
                }
            }
        }

        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
    }

    static int GetPoint( List<Vector3> vertices, List<Vector2> uvs, Dictionary<Vector3, int> edgePoints, int[] corner, int a, int b, int level )
    {
        int c = level - a - b;

        // A corner keeps its own vertex.
        if ( c == level ) return corner[ 0 ];
        if ( a == level ) return corner[ 1 ];
        if ( b == level ) return corner[ 2 ];

        int index;

        // A point on an edge is keyed by the edge's lower index, its higher index and the steps
        // from the lower one, so both triangles beside the edge find the same vertex.
        if ( a == 0 || b == 0 || c == 0 )
        {
            int i0 = corner[ 0 ], i1 = corner[ 2 ], steps = b;

            if ( b == 0 )
            {
                i1 = corner[ 1 ];
                steps = a;
            }
            else if ( c == 0 )
            {
                i0 = corner[ 1 ];
            }

            if ( i0 > i1 )
            {
                int swap = i0;
                i0 = i1;
                i1 = swap;
                steps = level - steps;
            }

            var key = new Vector3( i0, i1, steps );

            if ( !edgePoints.TryGetValue( key, out index ) )
            {
                index = vertices.Count;
                edgePoints[ key ] = index;
                float t = steps / ( float )level;
                vertices.Add( Vector3.Lerp( vertices[ i0 ], vertices[ i1 ], t ) );
                uvs.Add( uvs[ i0 ] + ( uvs[ i1 ] - uvs[ i0 ] ) * t );
            }

            return index;
        }

        index = vertices.Count;
        vertices.Add( ( vertices[ corner[ 0 ] ] * c + vertices[ corner[ 1 ] ] * a + vertices[ corner[ 2 ] ] * b ) / level );
        uvs.Add( ( uvs[ corner[ 0 ] ] * c + uvs[ corner[ 1 ] ] * a + uvs[ corner[ 2 ] ] * b ) / level );

        return index;
    }
}
