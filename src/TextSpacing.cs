/*
 * Spreads a sibling Text's characters by _textSpacing per character along each line, shifting
 * whole lines left for centre and right alignment. Each character is paired with six stream
 * vertices, and moved positions are written back into the VertexHelper's four-vertex quads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
	public float _textSpacing = 1.0f;
	
	const int VERTEX_COUNT_PER_LETTER = 6;
	
	public override void ModifyMesh (VertexHelper vh)
	{
		if (!IsActive () || vh.currentVertCount == 0)
			return;
		//获取text组件
		Text _text = gameObject.GetComponent<Text>();
		
		if(_text == null)
		{
			Debug.LogError("Missing Text component");
			return;
		}
		
		//获取mesh的vertex
		var vertexes = new List<UIVertex> ();
		vh.GetUIVertexStream (vertexes);
		
		int index = vh.currentIndexCount;
		
		
		//遍历文本的每一行
		string text = _text.text;//重写display
		string[] lines = text.Split ('\n');
		
		TextAnchor anchor = _text.alignment;
		
		
		//遍历每一个字符（vertex）
		UIVertex vertex;
		int charIndex;
		int lineBeginCharIndex = 0;
		int lineIndex = 0;
		
		float lineWordsWidth = 0.0f;
		
		
		float totalOffset = 0.0f;
		float perOffSet = 0.0f;
		
		int vertexRealIndex = 0;
		int vertexOffIndex = 0;
		
		//截断或不生成面的字符使顶点少于字数*6，只处理有顶点的字符
		for(int i=0,imax=Mathf.Min(text.Length, vertexes.Count / VERTEX_COUNT_PER_LETTER); i < imax; ++i)
		{
			if(i == 0 || text[i] == '\n')//处理每个换行
			{
				if(i != 0)
				{
					// A newline opens the next line after itself, so the newline's own quad gets
					// char index -1.
					lineBeginCharIndex = i + 1;
				}
				else
				{
					lineBeginCharIndex = 0;
				}
				
				
				if(lineIndex < lines.Length)
				{
					// A line of n characters widens by n - 1 gaps: with spacing 2 a centred "abc"
					// widens by 4, gets offset -2, and its characters move -2, 0 and +2. Left
					// alignment keeps offset 0.
					lineWordsWidth = (lines[lineIndex].Length - 1) * _textSpacing;
					//设置Pivot后pivot点始终为起始位置
					if(anchor == TextAnchor.UpperCenter || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.LowerCenter)
					{
						totalOffset = -lineWordsWidth / 2;
					}
					else if(anchor == TextAnchor.UpperRight || anchor == TextAnchor.MiddleRight || anchor == TextAnchor.LowerRight)
					{
						totalOffset = - lineWordsWidth;
					}
				}
				
				lineIndex ++;
			}
			
			vertexRealIndex = i*VERTEX_COUNT_PER_LETTER;
			
			charIndex = i - lineBeginCharIndex;
			
			perOffSet = _textSpacing * charIndex;
			
			for (int j = 0; j < VERTEX_COUNT_PER_LETTER; ++j) 
			{
				vertexOffIndex = j + vertexRealIndex;
				vertex = vertexes[vertexOffIndex];
				vertex.position += new Vector3( totalOffset + perOffSet, 0, 0);
				vertexes[vertexOffIndex] = vertex;
				
				// Stream vertices 0, 1, 2 and 4 of a character map to quad vertices 0 to 3; 3 and
				// 5 repeat corners and are skipped. Character 1's stream vertex 10 goes to 1*4 + 4
				// - 1 = 7.
				if(vertexOffIndex % VERTEX_COUNT_PER_LETTER <= 2)
					vh.SetUIVertex(vertex,  (vertexOffIndex / VERTEX_COUNT_PER_LETTER) * 4 + vertexOffIndex % VERTEX_COUNT_PER_LETTER);
				
				if(vertexOffIndex % VERTEX_COUNT_PER_LETTER == 4)
					vh.SetUIVertex(vertex,  (vertexOffIndex / VERTEX_COUNT_PER_LETTER) * 4 + vertexOffIndex % VERTEX_COUNT_PER_LETTER - 1);
			}
		}
		
	}
}
