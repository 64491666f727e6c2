// Stand-in for Unity's Animator (engine; not rebuilt): named states set by the host, each with a length and its behaviours; a trigger enters the state of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private sealed class State
        {
            internal string name;
            internal float length;
            internal StateMachineBehaviour[] behaviours;
        }

        private List<State> states_ = new List<State>();
        private State current_;
        private float elapsed_;

        // Host API: a state entered by SetTrigger(name), left by itself after length seconds.
        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            states_.Add(new State { name = name, length = length, behaviours = behaviours ?? new StateMachineBehaviour[0] });
        }

        public void SetTrigger(string name)
        {
            State next = states_.Find(s => s.name == name);
            if (next == null)
            {
                Debug.LogWarning($"Parameter '{name}' does not exist.");
                return;
            }
            Exit();
            current_ = next;
            elapsed_ = 0f;
            foreach (StateMachineBehaviour b in next.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var list = new List<T>();
            foreach (State s in states_)
                foreach (StateMachineBehaviour b in s.behaviours)
                    if (b is T t) list.Add(t);
            return list.ToArray();
        }

        private void Exit()
        {
            State s = current_;
            if (s == null) return;
            current_ = null;
            foreach (StateMachineBehaviour b in s.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
        }

        internal void Advance(float deltaTime)
        {
            if (current_ == null) return;
            elapsed_ += deltaTime;
            if (elapsed_ >= current_.length - 1e-6f) Exit();
        }

        // A copy gets its own behaviours, as each Animator instance has in Unity.
        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            foreach (State s in ((Animator)source).states_)
            {
                var copies = System.Array.ConvertAll(s.behaviours, b => (StateMachineBehaviour)cloner.CloneLoose(b));
                AddState(s.name, s.length, copies);
            }
        }
    }
}
