// Stand-in for the engine's UI (UnityEngine.UI) and events (UnityEngine.Events): the widgets keep
// their values and raise their events; the host clicks, toggles, slides and types through them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private class PersistentCall
        {
            public Object target;
            public string method;
            public object[] arguments;
        }

        private readonly List<PersistentCall> persistent = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Host: a call wired as in the engine's inspector, kept when a prefab is copied and pointed
        /// at the copy's objects.
        /// </summary>
        public void AddPersistentListener(Object target, string method, params object[] arguments)
        {
            persistent.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistent.ToList())
            {
                if (call.target == null)
                    continue;
                MethodInfo method = call.target.GetType().GetMethods()
                    .First(m => m.Name == call.method && m.GetParameters().Length == call.arguments.Length);
                Engine.Try(() => method.Invoke(call.target, call.arguments));
            }
            foreach (UnityAction listener in listeners.ToList())
                Engine.Try(() => listener());
        }

        internal UnityEvent CopyPersistent(Dictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (PersistentCall call in persistent)
                copy.persistent.Add(new PersistentCall { target = (Object)Engine.Remap(call.target, map), method = call.method, arguments = call.arguments });
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Whether a click or drag on it can act now.</summary>
        public bool IsInteractable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        /// <summary>Host: a click, which does nothing on a disabled or inactive button.</summary>
        public void Click()
        {
            if (IsInteractable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        private bool on = true;

        public UnityEvent onValueChanged { get; set; } = new UnityEvent();

        /// <summary>Raises onValueChanged when the value changes.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        private float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public UnityEvent onValueChanged { get; set; } = new UnityEvent();

        /// <summary>Kept between minValue and maxValue; raises onValueChanged when it changes.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Min(maxValue, Math.Max(minValue, value));
                if (current == clamped)
                    return;
                current = clamped;
                onValueChanged.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        private string typed = "";

        public Text textComponent { get; set; }

        /// <summary>The typed text, shown by textComponent.</summary>
        public string text
        {
            get { return typed; }
            set
            {
                typed = value ?? "";
                if (textComponent != null)
                    textComponent.text = typed;
            }
        }
    }
}
