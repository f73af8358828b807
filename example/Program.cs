// The start: does the editor's part for SpiralGizmoWithQuad on a small scene and prints what each step gave.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

var ramp = new GameObject("Ramp");
ramp.transform.localPosition = new Vector3(5, 2, -3);
foreach (var (name, x, z) in new[] { ("Lamp", 100f, 10f), ("Crate", 300f, 7f), ("Sign", 650f, 13f) })
{
    var child = new GameObject(name);
    // Parenting first and then setting localPosition keeps (x, 0, z) as local numbers; in the
    // other order, SetParent would hold the world spot and store each one less (5, 2, -3).
    child.transform.SetParent(ramp.transform);
    child.transform.localPosition = new Vector3(x, 0, z);
}

// The stub adds the required components first and wakes an [ExecuteInEditMode] script inside this
// call, so the strip printed next comes from AddComponent alone.
var spiral = ramp.AddComponent<SpiralGizmoWithQuad>();
PrintStrip("Awake");

spiral.quadMaterial = new Material { name = "Stone" };
spiral.turns = 12;
// The stub's SendMessage finds OnValidate by reflection, public or private, on each component
// present when the call starts.
ramp.SendMessage("OnValidate");
PrintStrip("OnValidate with turns = 12");
Console.WriteLine($"Renderer material: {ramp.GetComponent<MeshRenderer>().sharedMaterial.name}");

ramp.SendMessage("OnDrawGizmos");
Console.WriteLine($"OnDrawGizmos: {Gizmos.lines.Count(l => l.color.Equals(Color.blue))} blue lines, " +
                  $"{Gizmos.lines.Count(l => l.color.Equals(Color.red))} red lines");

// The command is looked up by its context-menu label, so changing the label makes First throw.
MethodInfo command = typeof(SpiralGizmoWithQuad).GetMethods()
    .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == "Duplicate Children on Spiral");
for (int run = 1; run <= 2; run++)
{
    command.Invoke(spiral, null);
    Console.WriteLine($"Duplicate Children on Spiral, run {run}:");
    foreach (Transform child in ramp.transform)
        Console.WriteLine($"  {child.name}: position {child.position}, rotation {child.rotation}");
}

var point = new Vector3(200, 0, 12);
Console.WriteLine($"GetSpiralPosition{point} = {spiral.GetSpiralPosition(point)}");

void PrintStrip(string step)
{
    // Reading [^2] and [^1] needs at least two vertices, or the index throws.
    Mesh mesh = ramp.GetComponent<MeshFilter>().sharedMesh;
    Console.WriteLine($"{step}: strip of {mesh.vertices.Length} vertices and {mesh.triangles.Length / 3} triangles, " +
                      $"last row {mesh.vertices[^2]} {mesh.vertices[^1]}, on the collider: {ramp.GetComponent<MeshCollider>().sharedMesh == mesh}");
}
