// Stand-in for the Unity engine: the UI components the game's windows use. They keep what is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Component { }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> _calls = new List<Action>();
        public void AddListener(Action call) { _calls.Add(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke() { foreach (Action a in new List<Action>(_calls)) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        /// <summary>Clamped to 0..1, as Unity's Image does.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only named by a using directive (RButtonEvent.cs); nothing of it is called.</summary>
    public interface ISocialPlatform { }
}
