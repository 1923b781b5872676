// Stand-in for the Unity engine: an Animator keeps its parameters, speed and current state; it
// animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string state;

        public float speed = 1f;

        public void SetTrigger(string name) => parameters[name] = true;

        public void ResetTrigger(string name) => parameters[name] = false;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>A bool or trigger parameter; false when unset.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool b && b;

        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float f ? f : 0f;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }
}
