// Stand-in for the Unity engine's UI (UnityEngine.UI), events and ad service.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Runtime listeners sit in a serialized list here, so Instantiate copies them onto the
        /// clone; Unity serializes only persistent listeners, so ones added with AddListener are
        /// not copied.
        /// </summary>
        [SerializeField] private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [SerializeField] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field with no clamping; Unity's fillAmount property clamps to the range 0 to 1.
        /// </summary>
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Stand-in for the ad service: always ready, and every show plays to its end.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
