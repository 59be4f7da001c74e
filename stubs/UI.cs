// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the controls
// keep their values; setting a new value calls onValueChanged, as in Unity. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	// A listener's exception is logged and the others still run, as in Unity.
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) => calls.Add (call);

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> c in calls.ToArray ())
				try {
					c (arg0);
				} catch (System.Exception e) {
					Debug.LogException (e);
				}
		}
	}

	public class UnityEvent : UnityEvent<object>
	{
		public void AddListener (UnityAction call) => AddListener (_ => call ());
		public void Invoke () => Invoke (null);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	// Setting a new value calls onValueChanged.
	public class ValueControl<T> : Selectable
	{
		public UnityEvent<T> onValueChanged = new UnityEvent<T> ();
		T _value;

		public T value {
			get => _value;
			set {
				// Unity's Slider clamps the value to its min and max range, and Dropdown clamps it
				// to its options. Here any value is kept.
				if (Equals (_value, value))
					return;
				_value = value;
				onValueChanged.Invoke (value);
			}
		}
	}

	public class Dropdown : ValueControl<int> { }

	public class Slider : ValueControl<float> { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IBeginDragHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag (PointerEventData eventData); }
}
