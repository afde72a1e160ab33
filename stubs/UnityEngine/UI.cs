// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.Video and
// UnityEngine.EventSystems: the widgets hold their values (nothing is drawn); the host types and clicks.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => listeners.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Component
	{
		public Color color = Color.white;

		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class InputField : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		float current;

		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		// as in Unity, a new value, set by code or by a drag, calls onValueChanged
		public float value
		{
			get { return current; }
			set
			{
				if (current == value)
					return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// the scene is replaced at the start of the next frame
		public static void LoadScene(string sceneName) => EngineLoop.RequestScene(sceneName);
	}
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	// PublicTableSlider imports this namespace and uses none of its types.
	static class EventSystemsNamespace
	{
	}
}
