// Stand-in for Unity: meshes, materials and the components that hold them, and Gizmos, which keeps the lines it is asked to draw.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        public Vector3[] normals;

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
        }

        // Each vertex's normal is the sum of its triangles' normals, made unit length.
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector3 first = vertices[triangles[i]];
                Vector3 normal = Vector3.Cross(vertices[triangles[i + 1]] - first, vertices[triangles[i + 2]] - first);
                for (int k = i; k < i + 3; k++) normals[triangles[k]] += normal;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }
}
