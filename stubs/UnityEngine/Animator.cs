// Stand-in for Unity's engine (UnityEngine.Animator, AnimatorStateInfo): keeps parameters and the played state;
// no state machine, no clips (what the animations would call, the host calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return state != null && (name == state || name.EndsWith("." + state, StringComparison.Ordinal));
		}
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();

		/// <summary>Host-only, not Unity API: the state that the scene's controller enters on a trigger.</summary>
		public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Host.Trace("anim " + this.name + " trigger " + name);
			if (transitions.TryGetValue(name, out string state))
				Play(state);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public void SetBool(string name, bool value)
		{
			if (bools.TryGetValue(name, out bool old) && old == value)
				return;
			bools[name] = value;
			Host.Trace("anim " + this.name + " bool " + name + "=" + (value ? "true" : "false"));
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// Here, layer -1 lands on layer 0 and the state changes at once. Unity instead plays
			// the first state of that name on any layer, and only at its next update.
			states[layer < 0 ? 0 : layer] = stateName;
			Host.Trace("anim " + name + " state " + stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(states.TryGetValue(layerIndex, out string s) ? s : null);
		}
	}
}
