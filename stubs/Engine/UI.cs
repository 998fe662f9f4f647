// Stand-in for UnityEngine.UI: texts, images, a scrollbar and input fields that only hold their
// state; nothing is drawn. RectTransform here is a plain component holding anchoredPosition.
namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Scrollbar : MonoBehaviour
	{
		public float value;
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;
	}
}
