// Stand-in for 2D Toolkit's text mesh: the text, color, anchor and scale of a label.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	private string _text = "";

	public string text { get { return _text; } set { _text = value ?? ""; } }
	public Color color { get; set; } = Color.white;
	public TextAnchor anchor { get; set; } = TextAnchor.LowerLeft;
	public Vector3 scale { get; } = Vector3.one;

	// tk2d rebuilds the label's mesh here; the stand-in draws no mesh, so the values set above are already final.
	public void Commit()
	{
	}
}
