/*
 * Generates a thick curved wall piece at Start as a procedural mesh. The piece is an arc between
 * two radii with a fixed height, closed at both ends. Vertex positions come from polar angles, and
 * the triangle list stitches neighbouring cuts into four faces plus two end caps.
 */
using UnityEngine;

/// <summary>
/// Builds a curved wall segment. The shape comes from pieces, Arc, StartArc, Radius, Height
/// and innerRadius, and CreateMesh never reads its arguments.
/// </summary>
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class Circle : MonoBehaviour
{

    #region Variables
    private MeshFilter meshFilter;
    public float Radius = 6f;
    public float innerRadius = 3f;
    public float angleDegree = 360f;
    public int Segments = 60;  //分割多少份
    private int pieces = 8;
    private int Arc = 30;
    private int StartArc = 10;
    private int outterRadius = 1;
    private int Height = 5;
    #endregion

    #region Self Methods
    private void Start()
    {

        meshFilter = GetComponent<MeshFilter>();
        CreateMesh(Radius, innerRadius, angleDegree, Segments);

    }
    /// <summary>
    /// Each of the pieces + 1 cuts gets four vertices: 0 outer bottom, 1 outer top, 2 inner top, 3
    /// inner bottom. With pieces at 8 that gives 36 vertices and (8 * 8 + 4) * 3 = 204 triangle
    /// indices, that is 8 triangles per piece plus 4 for the caps.
    /// </summary>
    private void CreateMesh(float radius, float innerradius, float angledegree, int segments)
    {
        meshFilter.mesh = new Mesh();
        Mesh mesh = meshFilter.mesh;
        mesh.vertices = new Vector3[(pieces + 1) * 4];
        // Unity returns a copy of the vertex array, so it is filled locally and assigned back
        // below.
        Vector3[] vertices = mesh.vertices;
        mesh.triangles = new int[(pieces * 8 + 4) * 3];
        float Angle = 0;
        for (int i = 0; i <= pieces; i++)
        {
            // The cuts fall every 30 / 8 = 3.75 degrees, from 10 to 40.
            Angle = ((float)i * Arc / pieces) + StartArc;
            // Sine drives x and cosine drives z, so angle 0 points along +z and growing angles
            // turn toward +x. At 10 degrees the outer vertex sits at about (1.04, 5.91).
            vertices[i * 4 + 0].x = Radius * Mathf.Sin(Angle * Mathf.PI / 180);
            vertices[i * 4 + 0].z = Radius * Mathf.Cos(Angle * Mathf.PI / 180);
            // y spans -2.5 to 2.5.
            vertices[i * 4 + 0].y = -Height / 2f;

            vertices[i * 4 + 1].x = Radius * Mathf.Sin(Angle * Mathf.PI / 180);
            vertices[i * 4 + 1].z = Radius * Mathf.Cos(Angle * Mathf.PI / 180);
            vertices[i * 4 + 1].y = Height / 2f;

            vertices[i * 4 + 2].x = innerRadius * Mathf.Sin(Angle * Mathf.PI / 180);
            vertices[i * 4 + 2].z = innerRadius * Mathf.Cos(Angle * Mathf.PI / 180);
            vertices[i * 4 + 2].y = Height / 2f;

            vertices[i * 4 + 3].x = innerRadius * Mathf.Sin(Angle * Mathf.PI / 180);
            vertices[i * 4 + 3].z = innerRadius * Mathf.Cos(Angle * Mathf.PI / 180);
            vertices[i * 4 + 3].y = -Height / 2f;

        }

        mesh.vertices = vertices;
        int[] triangles = mesh.triangles;
        // Each piece writes 24 indices, joining cut i to cut i + 1 with two triangles each for the
        // outer face (corners 0 and 1), the top (1 and 2), the inner face (2 and 3) and the bottom
        // (3 and 0).
        for (int i = 0; i < pieces; i++)
        {
            triangles[i * 24] = i * 4;//0
            triangles[i * 24 + 1] = (i + 1) * 4;//4
            triangles[i * 24 + 2] = (i + 1) * 4 + 1;//5

            triangles[i * 24 + 3] = i * 4;//0
            triangles[i * 24 + 4] = (i + 1) * 4 + 1;//5
            triangles[i * 24 + 5] = i * 4 + 1;//1


            triangles[i * 24 + 6] = i * 4 + 1;
            triangles[i * 24 + 7] = (i + 1) * 4 + 1;
            triangles[i * 24 + 8] = (i + 1) * 4 + 2;

            triangles[i * 24 + 9] = i * 4 + 1;
            triangles[i * 24 + 10] = (i + 1) * 4 + 2;
            triangles[i * 24 + 11] = i * 4 + 2;


            triangles[i * 24 + 12] = i * 4 + 2;
            triangles[i * 24 + 13] = (i + 1) * 4 + 2;
            triangles[i * 24 + 14] = (i + 1) * 4 + 3;

            triangles[i * 24 + 15] = i * 4 + 2;
            triangles[i * 24 + 16] = (i + 1) * 4 + 3;
            triangles[i * 24 + 17] = i * 4 + 3;


            triangles[i * 24 + 18] = i * 4 + 3;
            triangles[i * 24 + 19] = (i + 1) * 4 + 3;
            triangles[i * 24 + 20] = (i + 1) * 4;

            triangles[i * 24 + 21] = i * 4 + 3;
            triangles[i * 24 + 22] = (i + 1) * 4;
            triangles[i * 24 + 23] = i * 4;

        }
        // The start cap closes cut 0. The end cap at the last cut (vertices 32 to 35) lists its
        // corners in the opposite winding, so it faces the other way.
        triangles[pieces * 24] = 0;
        triangles[pieces * 24 + 1] = 1;
        triangles[pieces * 24 + 2] = 3;

        triangles[pieces * 24 + 3] = 1;
        triangles[pieces * 24 + 4] = 2;
        triangles[pieces * 24 + 5] = 3;

        triangles[pieces * 24 + 6] = 4 * pieces;
        triangles[pieces * 24 + 7] = 4 * pieces + 2;
        triangles[pieces * 24 + 8] = 4 * pieces + 1;

        triangles[pieces * 24 + 9] = 4 * pieces;
        triangles[pieces * 24 + 10] = 4 * pieces + 3;
        triangles[pieces * 24 + 11] = 4 * pieces + 2;
        // Triangles are assigned after the vertices, so every index is already in range when Unity
        // checks it.
        mesh.triangles = triangles;

    }

    #endregion
}
