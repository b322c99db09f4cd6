/*
 * Colours a UI graphic's mesh with a vertical two-colour gradient. ModifyMesh copies the vertex
 * stream out, ModifyVertices finds the lowest and highest vertex y and blends bottomColor into
 * topColor by each vertex's height, and the stream is then written back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
	[SerializeField]
	private Color32 topColor = Color.white;
	[SerializeField]
	private Color32 bottomColor = Color.black;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
		{
			return;
		}

		var vertexList = new List<UIVertex>();
		vh.GetUIVertexStream(vertexList);

		ModifyVertices(vertexList);

		// GetUIVertexStream yields a triangle list of three vertices per triangle, so the old mesh
		// is cleared and the list is re-added as triangles.
		vh.Clear();
		vh.AddUIVertexTriangleStream(vertexList);
	}

	public void ModifyVertices(List<UIVertex> vertexList)
	{
		if (!IsActive())
		{
			return;
		}

		int count = vertexList.Count;
		if (count > 0)
		{
			float bottomY = vertexList[0].position.y;
			float topY = vertexList[0].position.y;

			for (int i = 1; i < count; i++)
			{
				float y = vertexList[i].position.y;
				if (y > topY)
				{
					topY = y;
				}
				else if (y < bottomY)
				{
					bottomY = y;
				}
			}

			float uiElementHeight = topY - bottomY;

			for (int i = 0; i < count; i++)
			{
				UIVertex uiVertex = vertexList[i];
				// Example: with bottomY 0 and topY 100, a vertex at y 25 gets a colour 25% of the
				// way from bottomColor to topColor.
				uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
				vertexList[i] = uiVertex;
			}
		}
	}
}
