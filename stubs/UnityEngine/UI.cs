// Stand-in for Unity's UI and event system: Text, Image, Button, CanvasScaler and EventSystem, with
// the members the game's scripts call. Nothing is drawn; the player's `show` prints the texts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float m_fillAmount = 1;
        public Sprite overrideSprite;
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<UnityAction> m_listeners = new List<UnityAction>();
            public void AddListener(UnityAction call) => m_listeners.Add(call);
            public void Invoke() { foreach (var l in m_listeners.ToArray()) l(); }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>Always false: the stand-in has no UI raycast, and touches reach the game.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
        public GameObject currentSelectedGameObject => null;
    }
}
