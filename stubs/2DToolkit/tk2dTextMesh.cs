// Stand-in for 2D Toolkit's text mesh: the text, color, anchor and scale of a label; Commit applies pending changes.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	private string _text = "";
	private Color _color = Color.white;
	private TextAnchor _anchor = TextAnchor.LowerLeft;
	private Vector3 _scale = Vector3.one;

	// True while a change waits for Commit (tk2d rebuilds the mesh then).
	public bool NeedsCommit { get; private set; }

	public string text { get { return _text; } set { _text = value ?? ""; NeedsCommit = true; } }
	public Color color { get { return _color; } set { _color = value; NeedsCommit = true; } }
	public TextAnchor anchor { get { return _anchor; } set { _anchor = value; NeedsCommit = true; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; NeedsCommit = true; } }

	public void Commit()
	{
		NeedsCommit = false;
	}
}
