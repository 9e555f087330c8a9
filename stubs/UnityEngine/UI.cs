// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement):
// controls that hold their values, and the events that a scene wires, for the host to fire. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        // An Instantiate copy calls the copies of the objects that the original's listeners belong to.
        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            // Runtime listeners are copied onto the copy and remapped to the copied targets, while
            // Unity's Instantiate keeps only listeners set up in the Inspector.
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d =>
            {
                object target;
                return d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                Engine.Guard(() => call());
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                Engine.Guard(() => call(arg0));
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain field here, like Dropdown.value and InputField.text, so writing one
        /// fires no onValueChanged, and this value is not clamped to a range, unlike Unity.
        /// </summary>
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }

    public class Dropdown : Selectable
    {
        public int value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
    }

    public class ScrollRect : Behaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public RectTransform content;
        public bool horizontal = true;
        public MovementType movementType = MovementType.Elastic;
        public Vector2 normalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, normalizedPosition.y); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
