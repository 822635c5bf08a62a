// Stand-in for the Unity engine (UnityEngine): Animator driven by a plain state/rule/event controller the host gives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    // Host content: states (length in seconds, looping, tag), events fired by SendMessage at a
    // normalized time, and rules mapping a parameter change to a state.
    public class AnimatorController : RuntimeAnimatorController
    {
        internal class StateDef { public string name, tag = ""; public float length = 1f; public bool loop; public List<EventDef> events = new List<EventDef>(); }
        internal class EventDef { public float time; public string function; public object arg; }
        internal class RuleDef { public string parameter, state; public object value; public string[] from; }

        internal string defaultState;
        internal Dictionary<string, StateDef> states = new Dictionary<string, StateDef>();
        internal List<RuleDef> rules = new List<RuleDef>();

        public AnimatorController(string defaultState) { this.defaultState = defaultState; }

        public AnimatorController State(string name, float length, bool loop = false, string tag = "")
        {
            StateDef s = GetState(name);
            s.length = length; s.loop = loop; s.tag = tag;
            return this;
        }

        public AnimatorController Event(string state, float normalizedTime, string function, object arg = null)
        {
            GetState(state).events.Add(new EventDef { time = normalizedTime, function = function, arg = arg });
            return this;
        }

        // When `parameter` is set to `value` (a trigger: null) and the current state is one of
        // `from` (none = any), go to `state`. Checked in the order added.
        public AnimatorController Rule(string parameter, object value, string state, params string[] from)
        {
            rules.Add(new RuleDef { parameter = parameter, value = value, state = state, from = from });
            return this;
        }

        // A state not declared is one second long, not looping, untagged.
        internal StateDef GetState(string name)
        {
            StateDef s;
            if (!states.TryGetValue(name, out s))
                states[name] = s = new StateDef { name = name };
            return s;
        }
    }

    public struct AnimatorStateInfo
    {
        string _name, _tag;

        internal AnimatorStateInfo(string name, string tag, float normalizedTime, float length, bool loop)
        {
            _name = name; _tag = tag; this.normalizedTime = normalizedTime; this.length = length; this.loop = loop;
        }

        public float normalizedTime { get; private set; }
        public float length { get; private set; }
        public bool loop { get; private set; }

        public bool IsName(string name) { return name == _name; }
        public bool IsTag(string tag) { return tag == _tag; }
    }

    public class Animator : Behaviour
    {
        static readonly AnimatorController.StateDef NoController = new AnimatorController.StateDef { name = "" };

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        Dictionary<string, object> _parameters = new Dictionary<string, object>();
        string _state;          // null: the default state
        float _time;
        int _switches;

        AnimatorController controller { get { return runtimeAnimatorController as AnimatorController; } }
        string defaultState { get { return controller != null ? controller.defaultState : ""; } }
        AnimatorController.StateDef current { get { return controller != null ? controller.GetState(_state ?? defaultState) : NoController; } }

        public void SetBool(string name, bool value) { SetParameter(name, value); }
        public void SetInteger(string name, int value) { SetParameter(name, value); }
        public void SetFloat(string name, float value) { SetParameter(name, value); }
        public void SetTrigger(string name) { ApplyRules(name, null); }

        public void Play(string stateName, int layer, float normalizedTime) { EnterState(stateName, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorController.StateDef s = current;
            return new AnimatorStateInfo(s.name, s.tag, _time, s.length, s.loop);
        }

        // A parameter never set holds its type's default (false, 0), as in Unity.
        void SetParameter(string name, object value)
        {
            object old;
            if (!_parameters.TryGetValue(name, out old))
                old = Activator.CreateInstance(value.GetType());
            if (old.Equals(value))
                return;
            _parameters[name] = value;
            ApplyRules(name, value);
        }

        void ApplyRules(string name, object value)
        {
            if (controller == null)
                return;
            string state = current.name;
            foreach (AnimatorController.RuleDef r in controller.rules)
            {
                if (r.parameter == name && Equals(r.value, value) && (r.from.Length == 0 || Array.IndexOf(r.from, state) >= 0))
                {
                    if (r.state != state)
                        EnterState(r.state, 0f);
                    return;
                }
            }
        }

        void EnterState(string state, float normalizedTime)
        {
            _state = state;
            _time = normalizedTime;
            _switches++;
        }

        static List<Animator> _wasActive = new List<Animator>();

        // Called by the frame loop once a frame, after Update and coroutines. An animator whose object
        // went inactive since the last step is back in its default state with default parameters,
        // as Unity's on deactivation.
        internal static void StepAll(float dt)
        {
            List<Animator> active = new List<Animator>(UnityHost.ActiveComponents<Animator>());
            foreach (Animator a in _wasActive)
                if (!active.Contains(a))
                    a.ResetToDefault();
            _wasActive = active;
            foreach (Animator a in active)
                if (a.enabled)
                    a.AdvanceTime(dt);
        }

        void ResetToDefault()
        {
            _parameters.Clear();
            _state = null;
            _time = 0f;
            _switches++;
        }

        void AdvanceTime(float dt)
        {
            AnimatorController.StateDef s = current;
            // A finished state was readable at 1 for one frame; now back to the default state.
            if (!s.loop && _time >= 1f)
            {
                EnterState(defaultState, 0f);
                return;
            }
            float prev = _time;
            _time += dt * speed / s.length;
            if (!s.loop && _time > 1f)
                _time = 1f;
            if (_time <= prev)
                return;
            int switches = _switches;
            int lastLoop = s.loop ? (int)Math.Floor(_time) : 0;
            foreach (AnimatorController.EventDef e in s.events.ToArray())
            {
                for (int k = (int)Math.Floor(prev); k <= lastLoop; k++)
                {
                    float t = k + e.time;
                    if ((t > prev || (t == 0f && prev == 0f)) && t <= _time)
                    {
                        if (e.arg == null)
                            gameObject.SendMessage(e.function);
                        else
                            gameObject.SendMessage(e.function, e.arg);
                        if (_switches != switches)
                            return;
                    }
                }
            }
        }
    }
}
