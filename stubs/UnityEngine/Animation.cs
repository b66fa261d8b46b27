// Stand-in for Unity's Animator and StateMachineBehaviour: nothing is animated. The Animator keeps
// its parameters and, per layer, the state it was told to play; a state's normalized time advances
// on the stand-in's frames by its length, and the state's behaviours are called as it enters,
// updates and exits. The host gives states their lengths and behaviours (SetStateLength, AddStateBehaviour).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal int layer;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public int shortNameHash => Animator.StringToHash(name ?? string.Empty);
        public int fullPathHash => Animator.StringToHash(Animator.FullPath(layer, name ?? string.Empty));
        public bool IsName(string n) { return name != null && (n == name || n == Animator.FullPath(layer, name)); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        sealed class StateDef { public float length; public bool loop; public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); }
        sealed class Layer { public string state; public float time; public bool entered; public string next; public float nextTime; public bool pending; }

        // Kept in one object that a clone copies on first use (the Host copies a stand-in's fields shallowly);
        // dataOwner is the id of the Animator that made it.
        sealed class Data
        {
            public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
            public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
            public readonly Dictionary<string, StateDef> states = new Dictionary<string, StateDef>();
            public readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
            public readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        }
        Data data;
        int dataOwner;
        Data D
        {
            get
            {
                if (dataOwner == GetInstanceID()) return data;
                var old = data;
                data = new Data();
                dataOwner = GetInstanceID();
                if (old != null) CopyFrom(old);
                return data;
            }
        }

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }
        internal static string FullPath(int layer, string state) { return (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + state; }

        // ---- parameters ----
        public void SetFloat(string name, float value) { D.floats[name] = value; }
        public float GetFloat(string name) { return D.floats.TryGetValue(name, out var v) ? v : 0f; }
        public bool GetBool(string name) { return D.bools.TryGetValue(name, out var v) && v; }
        /// <summary>A trigger stays set until ResetTrigger (no transitions consume it here); GetBool reads it.</summary>
        public void SetTrigger(string name) { D.bools[name] = true; }
        public void ResetTrigger(string name) { D.bools[name] = false; }
        public void SetLayerWeight(int layer, float weight) { D.weights[layer] = weight; }
        public float GetLayerWeight(int layer) { return D.weights.TryGetValue(layer, out var w) ? w : layer == 0 ? 1f : 0f; }

        // ---- states ----
        /// <summary>Host: the state's length in seconds (normalized time 1 is its end) and whether it loops.</summary>
        public void SetStateLength(string state, float seconds, bool loop = false) { var s = Def(state); s.length = seconds; s.loop = loop; }
        /// <summary>Host: the controller's default state, current from the start and entered on the first frame.</summary>
        public void SetDefaultState(string state, int layer = 0) { var l = L(layer); Def(state); l.state = l.next = state; l.time = l.nextTime = 0f; l.pending = true; l.entered = false; }
        /// <summary>Host: a behaviour called as the state enters, updates and exits.</summary>
        public void AddStateBehaviour(string state, StateMachineBehaviour behaviour) { Def(state).behaviours.Add(behaviour); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return D.states.Values.SelectMany(s => s.behaviours).OfType<T>().Distinct().ToArray();
        }

        /// <summary>The state changes on the next frame of the stand-in (as Unity applies it on its next update).
        /// An empty name means the current state; normalizedTime -Infinity keeps a state already playing.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var l = L(layer);
            var target = string.IsNullOrEmpty(stateName) ? (l.pending ? l.next : l.state) : stateName;
            if (target == null) return;
            Def(target);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (target == (l.pending ? l.next : l.state)) return;
                normalizedTime = 0f;
            }
            l.next = target; l.nextTime = normalizedTime; l.pending = true;
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            var name = stateNameHash == 0 ? string.Empty
                : D.states.Keys.FirstOrDefault(n => StringToHash(n) == stateNameHash || StringToHash(FullPath(index, n)) == stateNameHash);
            if (name == null) { Debug.LogWarning($"Animator.Play: state hash {stateNameHash} not found"); return; }
            Play(name, layer, normalizedTime);
        }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            var def = Def(stateName);
            Play(stateName, layer, def.length > 0f ? fixedTimeOffset / def.length : 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var l = L(layerIndex);
            return Info(layerIndex, l.state, l.time);
        }

        StateDef Def(string state)
        {
            if (!D.states.TryGetValue(state, out var s)) D.states[state] = s = new StateDef();
            return s;
        }
        Layer L(int layer)
        {
            if (layer < 0) layer = 0;
            if (!D.layers.TryGetValue(layer, out var l)) D.layers[layer] = l = new Layer();
            return l;
        }
        AnimatorStateInfo Info(int layer, string state, float time)
        {
            if (state == null) return new AnimatorStateInfo { layer = layer };
            var s = Def(state);
            return new AnimatorStateInfo { name = state, layer = layer, normalizedTime = time, length = s.length, loop = s.loop };
        }

        void CopyFrom(Data old)
        {
            foreach (var p in old.floats) data.floats[p.Key] = p.Value;
            foreach (var p in old.bools) data.bools[p.Key] = p.Value;
            foreach (var p in old.weights) data.weights[p.Key] = p.Value;
            var clones = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            foreach (var p in old.states)
            {
                var s = data.states[p.Key] = new StateDef { length = p.Value.length, loop = p.Value.loop };
                foreach (var b in p.Value.behaviours)
                {
                    if (!clones.TryGetValue(b, out var c)) clones[b] = c = Instantiate(b);
                    s.behaviours.Add(c);
                }
            }
            foreach (var p in old.layers)
                data.layers[p.Key] = new Layer { state = p.Value.state, time = p.Value.time, entered = p.Value.entered, next = p.Value.next, nextTime = p.Value.nextTime, pending = p.Value.pending };
        }

        // ---- frames ----
        /// <summary>Called by the Host each frame: every enabled Animator on an active object in the scene steps.</summary>
        internal static void TickAll()
        {
            var all = Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList();
            foreach (var a in all)
                if (!a.destroyed && a.isActiveAndEnabled)
                    a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        void Tick(float dt)
        {
            foreach (var pair in D.layers.ToList())
            {
                int index = pair.Key;
                var l = pair.Value;
                if (l.pending)
                {
                    if (l.state != null && l.entered) Call(l.state, index, (b, info) => b.OnStateExit(this, info, index));
                    l.state = l.next; l.time = l.nextTime; l.pending = false; l.entered = true;
                    Call(l.state, index, (b, info) => b.OnStateEnter(this, info, index));
                    continue;
                }
                if (l.state == null) continue;
                var len = Def(l.state).length;
                l.time += len > 0f ? dt * speed / len : Math.Sign(speed);
                Call(l.state, index, (b, info) => b.OnStateUpdate(this, info, index));
            }
        }

        void Call(string state, int layer, Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            var l = L(layer);
            foreach (var b in Def(state).behaviours.ToList())
            {
                try { call(b, Info(layer, state, l.state == state ? l.time : 0f)); }
                catch (Exception e) { Host.Exceptions.Add(e); Console.Error.WriteLine("Exception: " + e); }
            }
        }
    }
}

// The game's files import UnityEngine.Animations and call nothing from it; a namespace of another
// assembly is seen only through a type in it, and the one here is internal.
namespace UnityEngine.Animations
{
    class Namespace { }
}
