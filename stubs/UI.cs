// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): Image, Button, Slider and the pointer handler interfaces keep the
// fields the scripts set; Host.Pointer delivers a pointer event to an object as the event system
// would, only where a raycast can reach it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		Image targetImage;
		public Image image { get { return targetImage ?? GetComponent<Image>(); } set { targetImage = value; } }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		public float value;
	}
}

namespace UnityEngine
{
	public enum PointerEvent { Down, Up, Click }

	public static partial class Host
	{
		/// <summary>
		/// Sends a pointer event to an object if a raycast reaches it: it is active, its canvas is
		/// enabled, its own graphic takes raycasts, and no plain raycast-taking image of a canvas
		/// drawn above covers the screen. False when the event was blocked.
		/// </summary>
		public static bool Pointer(GameObject target, PointerEvent kind)
		{
			if (!Reachable(target)) return false;
			var data = new PointerEventData();
			foreach (Component c in target.GetComponents<Component>())
			{
				if (kind == PointerEvent.Down && c is IPointerDownHandler down) down.OnPointerDown(data);
				if (kind == PointerEvent.Up && c is IPointerUpHandler up) up.OnPointerUp(data);
				if (kind == PointerEvent.Click && c is IPointerClickHandler click) click.OnPointerClick(data);
			}
			return true;
		}

		public static Canvas CanvasOf(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null) return canvas;
			}
			return null;
		}

		static bool Reachable(GameObject target)
		{
			Canvas canvas = CanvasOf(target);
			if (!target.activeInHierarchy || canvas == null || !canvas.enabled) return false;
			Graphic own = target.GetComponent<Graphic>();
			if (own != null && (!own.enabled || !own.raycastTarget)) return false;
			foreach (Image image in AllActive<Image>())
			{
				Canvas above = CanvasOf(image.gameObject);
				if (image.enabled && image.raycastTarget && image.GetComponent<IEventSystemHandler>() == null
					&& above != null && above.enabled && above.sortingOrder > canvas.sortingOrder) return false;
			}
			return true;
		}
	}
}
