// Stands in for Unity's engine: animation clips with their events, animator controllers and the Animator.
// The start gives each controller its clips (a clip's name is the state name the scripts Play);
// a state whose clip the controller lacks is a blank of length zero.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public AnimationEvent[] events;
    }

    public class RuntimeAnimatorController : Object
    {
        // The clips of the controller's states; the first one is the default state.
        public AnimationClip[] animationClips;

        internal virtual AnimationClip FindClip(string stateName)
        {
            if (animationClips == null) return null;
            foreach (AnimationClip clip in animationClips)
                if (clip != null && clip.name == stateName) return clip;
            return null;
        }

        internal virtual string DefaultState
        {
            get
            {
                if (animationClips == null) return null;
                foreach (AnimationClip clip in animationClips)
                    if (clip != null) return clip.name;
                return null;
            }
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        // Its own clip by name, else the base controller's.
        internal override AnimationClip FindClip(string stateName)
        {
            AnimationClip own = base.FindClip(stateName);
            if (own != null) return own;
            return runtimeAnimatorController != null ? runtimeAnimatorController.FindClip(stateName) : null;
        }

        internal override string DefaultState
        {
            get
            {
                string s = runtimeAnimatorController != null ? runtimeAnimatorController.DefaultState : null;
                return s ?? base.DefaultState;
            }
        }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public struct AnimatorStateInfo
    {
        private string m_Name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
        }
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController m_Controller;

        public float speed = 1f;

        [NonSerialized] private string m_State;
        [NonSerialized] private float m_Time;
        [NonSerialized] private bool m_Fresh;
        [NonSerialized] private int m_Version;
        [NonSerialized] private Dictionary<string, float> m_Floats;
        [NonSerialized] private Dictionary<string, bool> m_Triggers;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        // Without a time (negative infinity) the state keeps playing if it is already the current one.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            // The layer argument is ignored here, because this stub has a single layer; Unity
            // plays the state on the given layer or, for -1, on the first layer that has it.
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_State == stateName) return;
                normalizedTime = 0f;
            }
            AnimationClip clip = Clip(stateName);
            // A state name with no clip still becomes the current state here; Unity instead warns
            // that the state could not be found and keeps the current one playing.
            m_State = stateName;
            m_Time = clip != null && clip.length > 0f ? normalizedTime * clip.length : 0f;
            m_Fresh = true;
            m_Version++;
        }

        public void SetFloat(string name, float value)
        {
            if (m_Floats == null) m_Floats = new Dictionary<string, float>();
            // Here parameters are only stored, drive no transitions, and a name the controller
            // lacks is accepted silently; in Unity they feed the controller's transitions, and an
            // unknown name gives a warning.
            m_Floats[name] = value;
        }

        public void SetTrigger(string name)
        {
            if (m_Triggers == null) m_Triggers = new Dictionary<string, bool>();
            // The trigger is never consumed here; Unity resets it once a transition uses it.
            m_Triggers[name] = true;
        }

        // The parameters set so far.
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                // Unity instead returns every parameter the controller defines, whether or not it
                // has been set.
                List<string> names = new List<string>();
                AddNames(names, m_Floats == null ? null : m_Floats.Keys);
                AddNames(names, m_Triggers == null ? null : m_Triggers.Keys);
                AnimatorControllerParameter[] result = new AnimatorControllerParameter[names.Count];
                for (int i = 0; i < names.Count; i++)
                    result[i] = new AnimatorControllerParameter { name = names[i] };
                return result;
            }
        }

        private static void AddNames(List<string> names, IEnumerable<string> keys)
        {
            if (keys == null) return;
            foreach (string k in keys)
                if (!names.Contains(k)) names.Add(k);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_State == null) return new AnimatorStateInfo(null, 0f);
            AnimationClip clip = Clip(m_State);
            float length = clip != null ? clip.length : 0f;
            float normalized = length > 0f ? m_Time / length : 1f;
            return new AnimatorStateInfo(m_State, normalized);
        }

        private AnimationClip Clip(string stateName)
        {
            return m_Controller != null && stateName != null ? m_Controller.FindClip(stateName) : null;
        }

        // Once a frame: the playing states advance and the events passed are sent.
        internal static void EngineUpdate(float dt)
        {
            foreach (Animator animator in FindObjectsOfType<Animator>())
            {
                if (!animator || !animator.enabled || !animator.gameObject.activeInHierarchy) continue;
                animator.Advance(dt);
            }
        }

        private struct Due
        {
            public float at;
            public int order;
            public AnimationEvent ev;
        }

        private void Advance(float dt)
        {
            if (m_State == null)
            {
                string initial = m_Controller != null ? m_Controller.DefaultState : null;
                if (initial == null) return;
                Play(initial, -1, 0f);
            }

            float from = m_Time;
            float to = from + dt * speed;
            bool fresh = m_Fresh;
            m_Time = to;
            m_Fresh = false;

            AnimationClip clip = Clip(m_State);
            if (clip == null || clip.events == null || clip.events.Length == 0) return;
            if (to < from) return;

            List<Due> due = new List<Due>();
            float length = clip.length;
            if (clip.isLooping && length > 0.0001f)
            {
                int first = (int)MathF.Floor(from / length);
                int last = (int)MathF.Floor(to / length);
                for (int k = first; k <= last; k++)
                    Collect(due, clip.events, k * length, from, to, fresh);
            }
            else
            {
                Collect(due, clip.events, 0f, from, to, fresh);
            }
            if (due.Count == 0) return;
            due.Sort((x, y) => x.at != y.at ? x.at.CompareTo(y.at) : x.order.CompareTo(y.order));

            int version = m_Version;
            foreach (Due d in due)
            {
                if (!this || m_Version != version || !enabled || !gameObject.activeInHierarchy) break;
                Send(d.ev);
            }
        }

        private static void Collect(List<Due> due, AnimationEvent[] events, float shift, float from, float to, bool fresh)
        {
            for (int i = 0; i < events.Length; i++)
            {
                AnimationEvent ev = events[i];
                if (ev == null || string.IsNullOrEmpty(ev.functionName)) continue;
                float at = ev.time + shift;
                bool after = fresh ? at >= from : at > from;
                if (after && at <= to) due.Add(new Due { at = at, order = due.Count, ev = ev });
            }
        }

        // The receiving method's parameter type decides which of the event's values is passed.
        private void Send(AnimationEvent ev)
        {
            Type parameterType = null;
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Messages.Find(mb.GetType(), ev.functionName, 1);
                if (m != null)
                {
                    parameterType = m.GetParameters()[0].ParameterType;
                    break;
                }
            }

            if (parameterType == null)
            {
                // An event with no receiving method passes silently here; Unity logs an error
                // saying the event has no receiver.
                gameObject.SendMessage(ev.functionName, SendMessageOptions.DontRequireReceiver);
                return;
            }

            object argument;
            if (parameterType == typeof(float) || parameterType == typeof(double)) argument = ev.floatParameter;
            else if (parameterType == typeof(string)) argument = ev.stringParameter;
            else if (parameterType == typeof(AnimationEvent)) argument = ev;
            else argument = ev.intParameter;
            gameObject.SendMessage(ev.functionName, argument, SendMessageOptions.DontRequireReceiver);
        }
    }
}
