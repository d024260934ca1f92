// Stand-in for Unity's engine: Animator (parameters and state kept for display), Sprite, SpriteRenderer,
// and UnityEngine.UI's Text and Outline as plain components.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }

	public sealed class Animator : Behaviour
	{
		private Dictionary<string, bool> boolParameters = new Dictionary<string, bool>();

		public float speed = 1f;
		public string state { get; private set; } = "";
		public IReadOnlyDictionary<string, bool> bools { get { return boolParameters; } }

		/// <summary>
		/// SetTrigger and Play only record a name in state. No controller, transitions or animation
		/// run, unlike Unity's Animator.
		/// </summary>
		public void SetTrigger(string name)
		{
			state = name;
		}

		public void SetBool(string name, bool value)
		{
			boolParameters[name] = value;
		}

		public void Play(string stateName)
		{
			state = stateName;
		}

		protected internal override void OnCloned()
		{
			boolParameters = new Dictionary<string, bool>(boolParameters);
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name, Vector2 size)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
		}

		public Bounds bounds { get; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
		/// <summary>
		/// The width is estimated from the character count and font size rather than measured from
		/// glyphs as Unity does.
		/// </summary>
		public float preferredWidth
		{
			get
			{
				if (text == null) return 0f;
				return text.Length * fontSize * 0.5f;
			}
		}
	}

	public class Outline : Behaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
	}
}
