// Stand-in for Unity's UI (UnityEngine.UI): the widgets' state, nothing drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}
	}

	public class Image : Behaviour
	{
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	// The value stays between 0 and maxValue.
	public class Slider : Behaviour
	{
		float current, max = 1;

		public float value
		{
			get { return current; }
			set { current = Math.Clamp(value, 0, max); }
		}

		public float maxValue
		{
			get { return max; }
			set
			{
				max = value;
				this.value = current;
			}
		}
	}
}
