/*
 * Checks three game components, each in a fresh copy of the game: Circle builds a fixed mesh whose
 * faces all point outward, SelfRotation swings between 0 and 60 degrees and freezes at game over,
 * and DestroySelf removes its object only after its life.
 */
using System;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void CircleBuildsItsArcMesh()
    {
        // Isolated reruns this test in a fresh load and returns true here, so the body below runs
        // only in that copy.
        if (Isolated()) return;
        GameObject go = new GameObject("circle");
        go.AddComponent<Circle>();
        Assert.NotNull(go.GetComponent<MeshRenderer>());
        Engine.Step();

        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Assert.Equal(36, mesh.vertices.Length);
        // 204 indices make 68 triangles.
        Assert.Equal(204, mesh.triangles.Length);
        Vector3 secondCut = mesh.vertices[4];
        // Atan2 of x over z gives the vertex's angle around the vertical axis, in degrees.
        Assert.Equal(13.75, Math.Atan2(secondCut.x, secondCut.z) * 180 / Math.PI, 3);
        Assert.Equal(-2.5f, secondCut.y);
        Assert.Equal(34, mesh.triangles[199]);

        // Every face turns away from the middle of the wall.
        System.Numerics.Vector3[] v = Array.ConvertAll(mesh.vertices, p => new System.Numerics.Vector3(p.x, p.y, p.z));
        System.Numerics.Vector3 middle = (v[0] + v[2] + v[34] + v[32]) / 4;
        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            System.Numerics.Vector3 a = v[mesh.triangles[i]], b = v[mesh.triangles[i + 1]], c = v[mesh.triangles[i + 2]];
            // A positive dot of the face normal with the offset from the wall's middle means the
            // winding turns that face outward.
            Assert.True(System.Numerics.Vector3.Dot(System.Numerics.Vector3.Cross(b - a, c - a), (a + b + c) / 3 - middle) > 0, "triangle " + i / 3);
        }
    }

    [Fact]
    public void SelfRotationSwingsUpTo60AndBackAndHoldsAtGameOver()
    {
        if (Isolated()) return;
        Transform swing = new GameObject("swing").AddComponent<SelfRotation>().transform;
        float highest = 0, lowestAfterTurn = 60;
        for (int frame = 0; frame < 200; frame++)
        {
            Engine.Step();
            highest = Math.Max(highest, swing.localEulerAngles.y);
            // Only frames after 100 count, so the starting angle of 0 cannot pass for the return
            // swing.
            lowestAfterTurn = frame > 100 ? Math.Min(lowestAfterTurn, swing.localEulerAngles.y) : lowestAfterTurn;
        }
        Assert.InRange(highest, 59.9f, 60.81f);
        Assert.InRange(lowestAfterTurn, -0.81f, 0.1f);
        Assert.True(swing.localEulerAngles.y > 30f);

        SingleInstance<DataModel>.Instance.gameover = true;
        float held = swing.localEulerAngles.y;
        Program.Run(10);
        Assert.Equal(held, swing.localEulerAngles.y);
    }

    [Fact]
    public void DestroySelfRemovesItsObjectAfterItsLife()
    {
        if (Isolated()) return;
        GameObject go = new GameObject("temp");
        go.AddComponent<DestroySelf>().life = 0.1f;

        Program.Run(4);
        // A Unity object tests false once destroyed.
        Assert.True(go);
        Program.Run(4);
        Assert.False(go);
        Assert.Null(GameObject.Find("temp"));
    }
}
