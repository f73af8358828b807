/*
 * Each test builds a fresh ramp at rampPosition through Ramp, then checks the script's mesh, gizmo
 * lines, spiral positions or child list. OnValidate and OnDrawGizmos are reached through
 * SendMessage, and the other members by direct calls. Vectors are compared with Near. The mesh is
 * checked in the ramp's local frame, while gizmo ends, spiral positions and copies are world
 * positions that include rampPosition.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpiralGizmoWithQuadTests
{
    private static readonly Vector3 rampPosition = new Vector3(5, 2, -3);

    // A "Ramp" with children at strip positions, joined as the start joins it.
    private static SpiralGizmoWithQuad Ramp(params (string name, float x, float z)[] children)
    {
        var ramp = new GameObject("Ramp");
        ramp.transform.localPosition = rampPosition;
        foreach (var (name, x, z) in children)
        {
            var child = new GameObject(name);
            child.transform.SetParent(ramp.transform);
            child.transform.localPosition = new Vector3(x, 0, z);
        }
        return ramp.AddComponent<SpiralGizmoWithQuad>();
    }

    /// <summary>
    /// Each axis may differ by 0.001, because the expected values come from float trig and
    /// quaternion products that rarely agree to the last bit.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 1e-3);
        Assert.Equal(expected.y, actual.y, 1e-3);
        Assert.Equal(expected.z, actual.z, 1e-3);
    }

    [Fact]
    public void AwakeAndOnValidateHandTheStripToFilterColliderAndRenderer()
    {
        SpiralGizmoWithQuad spiral = Ramp();
        Mesh mesh = spiral.GetComponent<MeshFilter>().sharedMesh;
        Assert.Same(mesh, spiral.GetComponent<MeshCollider>().sharedMesh);
        // 1410 vertices are 705 rows of two, one row more than the 704 quads, and 704 · 6 indices
        // are two triangles for each quad.
        Assert.Equal(1410, mesh.vertices.Length);
        Assert.Equal(704 * 6, mesh.triangles.Length);
        // The strip is expected to lie flat in the ramp's local frame, with no ramp offset added:
        // the last vertex is at x = 2π · 10 · 11 ≈ 691.15, y = 0, z = 14.
        Near(new Vector3(2 * Mathf.PI * 10 * 11, 0, 14), mesh.vertices[^1]);
        Assert.Equal(new Vector2(1, 1), mesh.uv[^1]);
        Assert.All(mesh.normals, normal => Near(Vector3.up, normal));

        var material = new Material();
        spiral.quadMaterial = material;
        spiral.rampWidth = 4;
        spiral.gameObject.SendMessage("OnValidate");
        // The filter's mesh is fetched again because the rebuilt strip may be a new object, and
        // with width 4 its first vertex is expected at z = 8.
        Mesh rebuilt = spiral.GetComponent<MeshFilter>().sharedMesh;
        Assert.Same(rebuilt, spiral.GetComponent<MeshCollider>().sharedMesh);
        Near(new Vector3(0, 0, 8), rebuilt.vertices[0]);
        Assert.Same(material, spiral.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void WithNoMaterialTheRenderersOwnIsLeftAlone()
    {
        SpiralGizmoWithQuad spiral = Ramp();
        var own = new Material();
        spiral.GetComponent<MeshRenderer>().sharedMaterial = own;
        spiral.gameObject.SendMessage("OnValidate");
        Assert.Same(own, spiral.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void OnDrawGizmosDrawsInnerBlueAndOuterRedEdgesOnlyWhileOn()
    {
        SpiralGizmoWithQuad spiral = Ramp();
        // Gizmos.lines is static and only grows, so it is emptied before each draw; otherwise
        // lines from earlier draws would be counted too.
        Gizmos.lines.Clear();
        spiral.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(704 * 2, Gizmos.lines.Count);
        Assert.All(Gizmos.lines.Take(704), line => Assert.Equal(Color.blue, line.color));
        Assert.All(Gizmos.lines.Skip(704), line => Assert.Equal(Color.red, line.color));
        Near(rampPosition + new Vector3(6, 0, 0), Gizmos.lines[0].from);
        Near(rampPosition + new Vector3(14, 90, 0), Gizmos.lines[^1].to);

        Gizmos.lines.Clear();
        spiral.showInnerOuterGizmos = false;
        spiral.gameObject.SendMessage("OnDrawGizmos");
        Assert.Empty(Gizmos.lines);
    }

    [Fact]
    public void GetSpiralPositionSnapsToTheSegmentStartAndIgnoresTheQuadOffset()
    {
        SpiralGizmoWithQuad spiral = Ramp();
        float angle = 101 * 2 * Mathf.PI / 64;
        // Traced: 101/64 of a turn is about 208.1°, and 101 · 90 / 704 + 0.5 ≈ 13.41 up, so with
        // rampPosition added the expected point is about (-3.82, 15.41, -7.71).
        var expected = rampPosition + new Vector3(10 * Mathf.Cos(angle), 101 * 90f / 704 + 0.5f, 10 * Mathf.Sin(angle));
        Near(expected, spiral.GetSpiralPosition(new Vector3(100, 0, 10)));

        spiral.quadAdditionalOffset = new Vector3(3, 1, 2);
        // The point is moved by exactly the offset (3, 1, 2), and the same spot is expected, so
        // the test counts on the offset being taken off the point first.
        Near(expected, spiral.GetSpiralPosition(new Vector3(103, 1, 12)));
    }

    [Fact]
    public void DuplicateChildrenOnSpiralKeepsOneTurnedCopyOfEachChild()
    {
        SpiralGizmoWithQuad spiral = Ramp(("Lamp", 100, 10), ("Axis", 0, 0));
        spiral.DuplicateChildrenOnSpiral();
        // The second run must leave the child list as one run does, with no further copies.
        spiral.DuplicateChildrenOnSpiral();

        Transform[] children = spiral.transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "Lamp", "Axis", "Lamp_Spiral", "Axis_Spiral" }, children.Select(c => c.name));
        Near(new Vector3(100, 0, 10), children[0].localPosition);

        Transform lamp = children[2];
        Near(spiral.GetSpiralPosition(new Vector3(100, 0, 10)), lamp.position);
        Vector3 towardAxis = rampPosition - lamp.position;
        // Only the horizontal direction is compared, since the copy sits higher than the ramp's
        // origin.
        towardAxis.y = 0;
        Near(towardAxis.normalized, lamp.rotation * new Vector3(1, 0, 0));
        // On the axis there is no direction, so only the quarter turn is left.
        Near(new Vector3(1, 0, 0), children[3].rotation * new Vector3(0, 0, 1));
    }
}
