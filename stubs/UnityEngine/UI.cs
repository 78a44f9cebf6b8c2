// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and Button keep what the scripts
// set; a Button holds its onClick calls as a scene file would. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A press as the event system makes it: only an active, enabled, interactable button responds.</summary>
        public bool Press()
        {
            if (!live || !interactable) return false;
            onClick.Invoke();
            return true;
        }

        [Serializable]
        public class ButtonClickedEvent
        {
            [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();

            /// <summary>Adds a call to a public method of the target, with an optional argument.</summary>
            public void AddPersistentCall(Object target, string methodName, object argument = null)
            {
                calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
            }

            public void Invoke()
            {
                foreach (PersistentCall call in calls.ToArray())
                {
                    if (call.target == null) continue;
                    object[] args = call.argument == null ? new object[0] : new[] { call.argument };
                    MethodInfo m = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null,
                        Array.ConvertAll(args, a => a.GetType()), null);
                    if (m == null) { Debug.LogError("Missing method " + call.target.GetType().Name + "." + call.methodName); continue; }
                    try { m.Invoke(call.target, args); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }

        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }
    }
}
