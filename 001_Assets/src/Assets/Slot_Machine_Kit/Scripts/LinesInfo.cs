/*
 * Drawing settings shared by all paylines (block texture, box size, number size, shader, width)
 * plus the array of lines.
 */
using UnityEngine;

[System.Serializable]
public class LinesInfo
{
	public Texture lineBlock;
	public Vector2 lineBoxSize;
	public float lineNumberSize;
	public Shader lineShader;
	public float lineWidth;
	
	public LineInfo[] lineInfo;
}
