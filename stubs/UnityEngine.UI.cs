// Stand-in for Unity's UI module (UnityEngine.UI): only the members that src/ calls. Nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Button : Behaviour { }

	public class Text : Behaviour
	{
		public string text;
		/// <summary>Null until a colour is set.</summary>
		public Color32? color;
	}
}
