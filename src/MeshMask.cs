using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outline of a MeshButton's hit area: the polygon's corners in order, in this object's local
/// space.
/// </summary>
public class MeshMask : MonoBehaviour
{
    public List<Vector2> vertices;
}
