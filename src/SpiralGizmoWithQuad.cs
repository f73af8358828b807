using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshCollider), typeof(MeshRenderer))] // Ensure MeshFilter, MeshCollider, and MeshRenderer exist
public class SpiralGizmoWithQuad : MonoBehaviour
{
    // Spiral parameters
    [Header("Spiral Parameters")]
    public float rampRadius = 10f;   // Radius of the helix (how far from the center)
    public float rampHeight = 90f;   // Total height of the helix
    public int turns = 11;           // Number of full 360-degree spirals
    public int segmentsPerTurn = 64; // Segments per turn to control resolution
    public float rampWidth = 8f;     // Width of each "quad" tile
    public float rampThickness = 0.5f; // Height offset for the quads above the spiral path

    // Gizmo parameters
    [Header("Gizmo Radius Adjustments")]
    public float innerRadiusOffset = 0f; // Offset for the inner radius gizmo
    public float outerRadiusOffset = 0f; // Offset for the outer radius gizmo

    [Header("Quad Offset")]
    public Vector3 quadAdditionalOffset = Vector3.zero; // Additional position offset from gizmo radius calculation

    // Debugging options
    [Header("Debug Options")]
    public bool showInnerOuterGizmos = true; // Toggle to show inner and outer gizmos for positioning

    // Reference to a material
    public Material quadMaterial; // Material to use for the quads

    // Components for Mesh attached to this GameObject
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private MeshCollider meshCollider;
    private Mesh quadMesh; // Mesh made by this script, reused on each rebuild

    private float spiralLength;

    private void OnValidate()
    {
        // This rebuilds the mesh on every inspector change.
        GenerateFlatQuadMesh();  // Generates flat quad mesh on this GameObject
    }

    private void Awake()
    {
        // Get the components
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        meshCollider = GetComponent<MeshCollider>();

        // If a material is assigned, use it for this mesh
        if (quadMaterial != null)
        {
            meshRenderer.sharedMaterial = quadMaterial;
        }

        GenerateFlatQuadMesh();
    }

    private void OnDrawGizmos()
    {
        if (showInnerOuterGizmos)
        {
            DrawInnerOuterSpiralGizmos(); // Draw inner and outer spiral gizmos for debugging
        }
    }

    // Generate a flat mesh with quads along the spiral path, extending with additional turns
    private void GenerateFlatQuadMesh()
    {
        // Components may not be cached yet when called before Awake
        if (meshFilter == null) meshFilter = GetComponent<MeshFilter>();
        if (meshRenderer == null) meshRenderer = GetComponent<MeshRenderer>();
        if (meshCollider == null) meshCollider = GetComponent<MeshCollider>();

        float circumference = 2 * Mathf.PI * rampRadius; // Calculate the circumference of the initial circle
        // This is the horizontal arc length of the centre line only. The rise is left out, so the
        // strip is shorter than the true helix. For radius 10 and 11 turns it is ≈ 691.15.
        spiralLength = circumference * turns; // Full spiral length based on the number of turns

        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> uvs = new List<Vector2>();

        // Equals circumference / segmentsPerTurn, so one strip segment spans one angle step of the
        // ramp. With radius 10 and 64 segments that is 62.83 / 64 ≈ 0.98 units.
        float segmentLength = spiralLength / (turns * segmentsPerTurn); // Divide the entire spiral path into segments

        // Generate vertices and UVs for the flat quad mesh
        for (int i = 0; i <= turns * segmentsPerTurn; i++)
        {
            // Two vertices per row: inner edge at even indices, outer edge at odd. 11 turns × 64
            // segments gives 705 rows and 1410 vertices.
            float distanceAlongSpiral = i * segmentLength; // Position along the spiral path

            // Fixed position along the Z-axis, centered at rampRadius
            vertices.Add(new Vector3(distanceAlongSpiral, 0, rampRadius - (rampWidth / 2)) + quadAdditionalOffset);
            vertices.Add(new Vector3(distanceAlongSpiral, 0, rampRadius + (rampWidth / 2)) + quadAdditionalOffset);

            // UV coordinates mapped to the segments for texture wrapping
            float u = (float)i / (turns * segmentsPerTurn); // Normalized along the spiral length
            // v is 0 along the inner edge and 1 along the outer edge. u runs from 0 to 1 over the
            // whole strip.
            uvs.Add(new Vector2(u, 0)); // Start of the ramp
            uvs.Add(new Vector2(u, 1)); // End of the ramp
        }

        // Connect the vertices to form quads between each segment
        for (int i = 0; i < (turns * segmentsPerTurn); i++) // Loop through the extended segments
        {
            // Row i holds vertices 2i and 2i+1, and row i+1 starts at 2i+2. The loop stops one row
            // short so that topRight stays in range.
            int bottomLeft = i * 2;
            int bottomRight = bottomLeft + 1;
            int topLeft = bottomLeft + 2;
            int topRight = bottomLeft + 3;

            // Create triangles for the mesh (counter-clockwise order)
            triangles.Add(bottomLeft);
            triangles.Add(bottomRight);
            triangles.Add(topLeft);

            triangles.Add(topLeft);
            triangles.Add(bottomRight);
            triangles.Add(topRight);
        }

        // Create the mesh on the GameObject itself, or clear the one made before
        if (quadMesh == null) quadMesh = new Mesh();
        Mesh mesh = quadMesh;
        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.RecalculateNormals(); // Recalculate normals for correct lighting

        // Assign mesh to the MeshFilter and MeshCollider on this GameObject
        meshFilter.sharedMesh = mesh;
        meshCollider.sharedMesh = mesh;

        // If a material is assigned, use it for this mesh
        if (quadMaterial != null)
        {
            meshRenderer.sharedMaterial = quadMaterial;
        }
    }

    // Draw gizmos to visualize the inner and outer radii for debugging
    private void DrawInnerOuterSpiralGizmos()
    {
        // These steps match GetSpiralPosition's angle and height steps, so the drawn edges line up
        // with placed copies. The radius offsets affect only these lines.
        float angleStep = 2 * Mathf.PI / segmentsPerTurn;
        float heightStep = rampHeight / (turns * segmentsPerTurn);

        // Inner radius gizmo (blue) with adjustable offset
        Gizmos.color = Color.blue;
        for (int i = 0; i < turns * segmentsPerTurn; i++)
        {
            float angle1 = i * angleStep;
            float angle2 = (i + 1) * angleStep;

            float heightMin1 = i * heightStep;
            float heightMax1 = (i + 1) * heightStep;

            float xInner1 = Mathf.Cos(angle1) * (rampRadius - rampWidth / 2 + innerRadiusOffset);
            float zInner1 = Mathf.Sin(angle1) * (rampRadius - rampWidth / 2 + innerRadiusOffset);
            float xInner2 = Mathf.Cos(angle2) * (rampRadius - rampWidth / 2 + innerRadiusOffset);
            float zInner2 = Mathf.Sin(angle2) * (rampRadius - rampWidth / 2 + innerRadiusOffset);

            Vector3 innerPoint1 = transform.position + new Vector3(xInner1, heightMin1, zInner1);
            Vector3 innerPoint2 = transform.position + new Vector3(xInner2, heightMax1, zInner2);

            Gizmos.DrawLine(innerPoint1, innerPoint2);
        }

        // Outer radius gizmo (red) with adjustable offset
        Gizmos.color = Color.red;
        for (int i = 0; i < turns * segmentsPerTurn; i++)
        {
            float angle1 = i * angleStep;
            float angle2 = (i + 1) * angleStep;

            float heightMin1 = i * heightStep;
            float heightMax1 = (i + 1) * heightStep;

            float xOuter1 = Mathf.Cos(angle1) * (rampRadius + rampWidth / 2 + outerRadiusOffset);
            float zOuter1 = Mathf.Sin(angle1) * (rampRadius + rampWidth / 2 + outerRadiusOffset);
            float xOuter2 = Mathf.Cos(angle2) * (rampRadius + rampWidth / 2 + outerRadiusOffset);
            float zOuter2 = Mathf.Sin(angle2) * (rampRadius + rampWidth / 2 + outerRadiusOffset);

            Vector3 outerPoint1 = transform.position + new Vector3(xOuter1, heightMin1, zOuter1);
            Vector3 outerPoint2 = transform.position + new Vector3(xOuter2, heightMax1, zOuter2);

            Gizmos.DrawLine(outerPoint1, outerPoint2);
        }
    }


    // Get the world position on the spiral ramp where the object should be placed
    public Vector3 GetSpiralPosition(Vector3 flatPosition)
    {
        Vector3 adjustedFlatPosition = flatPosition - quadAdditionalOffset;

        // This maps the strip's z onto the ramp's radial band: 0 at the inner edge, 1 at the
        // outer. With radius 10 and width 8, z = 6 gives 0, z = 14 gives 1, and z = 10 gives 0.5.
        // The resulting radius always equals the adjusted z.
        float tileFactor = (adjustedFlatPosition.z - (rampRadius - rampWidth / 2)) / rampWidth;

        // spiralLength is set only in GenerateFlatQuadMesh, so that method must have run first.
        // The floor snaps objects to the start of their segment. For example, x = 100 gives 100 /
        // 691.15 × 704 ≈ 101.9, so segment 101, angle ≈ 9.92 rad and height ≈ 12.91.
        int segmentIndex = Mathf.FloorToInt((adjustedFlatPosition.x / spiralLength) * (turns * segmentsPerTurn));
        float angle = segmentIndex * (2 * Mathf.PI / segmentsPerTurn);
        float height = segmentIndex * (rampHeight / (turns * segmentsPerTurn));

        float x = Mathf.Cos(angle) * (rampRadius - (rampWidth / 2) + tileFactor * rampWidth);
        float z = Mathf.Sin(angle) * (rampRadius - (rampWidth / 2) + tileFactor * rampWidth);

        // rampThickness affects only placed objects, never the strip mesh.
        return transform.position + new Vector3(x, height + rampThickness, z);
    }

    // Helper method to calculate the spiral rotation based on the position
    private Quaternion GetSpiralRotation(Vector3 spiralPosition)
    {
        // Direction from the center of the spiral to the position (X and Z plane)
        Vector3 directionFromCenter = spiralPosition - transform.position;
        // A point on the axis gives a zero direction, and Unity then returns the identity
        // rotation.
        directionFromCenter.y = 0; // Keep rotation only in the horizontal plane

        // Create rotation that points away from the center of the spiral
        Quaternion lookAwayFromCenter = Quaternion.LookRotation(directionFromCenter.normalized, Vector3.up);

        // Add a 90-degree rotation along the Y-axis to correct the orientation
        Quaternion correctOrientation = Quaternion.Euler(0, 90, 0);

        // Combine both rotations (radial direction and additional 90-degree rotation)
        return lookAwayFromCenter * correctOrientation;
    }

    [ContextMenu("Duplicate Children on Spiral")]
    public void DuplicateChildrenOnSpiral()
    {
        // Collect all existing children that end with "_Spiral" to avoid duplication
        List<Transform> spiralChildren = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.name.EndsWith("_Spiral"))
            {
                // Children are gathered first, because destroying while enumerating the transform
                // changes its child list.
                spiralChildren.Add(child);
            }
        }

        // Destroy the identified "_Spiral" children
        foreach (Transform spiralChild in spiralChildren)
        {
            // The immediate destroy is needed in edit mode, and it removes old copies before the
            // second loop runs.
            DestroyImmediate(spiralChild.gameObject);
        }

        // Duplicate original children and place them on the spiral
        foreach (Transform child in transform)
        {
            // Skip any children that are already named with "_Spiral" to avoid further duplication
            if (!child.name.EndsWith("_Spiral"))
            {
                // Get the child's original position
                Vector3 flatPosition = child.localPosition;

                // Calculate its position and rotation on the spiral
                Vector3 spiralPosition = GetSpiralPosition(flatPosition);
                Quaternion spiralRotation = GetSpiralRotation(spiralPosition); // Rotation follows the spiral around its center

                // Duplicate the child
                GameObject duplicatedChild = Instantiate(child.gameObject, transform);

                // Set the duplicated child's position and rotation on the spiral
                duplicatedChild.transform.localPosition = transform.InverseTransformPoint(spiralPosition);
                // This replaces the copy's own rotation entirely.
                duplicatedChild.transform.rotation = spiralRotation;

                // Rename it to identify it as a spiral copy
                duplicatedChild.name = child.name + "_Spiral";
            }
        }
    }
}
