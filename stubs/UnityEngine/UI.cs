// Stand-in for UnityEngine.UI: the widgets keep their state; their events fire as Unity's do.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// UI widgets that only hold their colour, sprite, text and interactable state; Toggle and
	/// Slider fire onValueChanged from their setters.
	/// </summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool _isOn;

		/// <summary>A change fires onValueChanged.</summary>
		public bool isOn
		{
			get => _isOn;
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		internal float minValue;
		public float maxValue = 1f;
		float _value;

		/// <summary>Kept between minValue and maxValue; a change fires onValueChanged.</summary>
		public float value
		{
			get => _value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (_value == v) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
	}
}
