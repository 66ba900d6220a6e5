// Stand-in for the engine's Animation (not the engine): which named states play, kept as data; nothing
// is animated. States are made on demand by name (the host names the clips an object has).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip;

		/// <summary>The state of that name, made when first asked for.</summary>
		public AnimationState this[string __name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(__name, out state))
				{
					state = new AnimationState(__name);
					_states[__name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in _states.Values)
					if (state.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string __name)
		{
			AnimationState state;
			return _states.TryGetValue(__name, out state) && state.enabled;
		}

		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}

		/// <summary>Plays the named state and stops the others of its layer.</summary>
		public bool Play(string __name)
		{
			AnimationState target = this[__name];
			foreach (AnimationState state in _states.Values)
				if (state != target && state.layer == target.layer) StopState(state);
			if (!target.enabled) target.time = 0f;
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		/// <summary>As Play here: the fade takes no time, since nothing is animated.</summary>
		public void CrossFade(string __name, float __fadeLength)
		{
			Play(__name);
		}

		public void CrossFade(string __name)
		{
			CrossFade(__name, 0.3f);
		}

		public void Stop()
		{
			foreach (AnimationState state in _states.Values) StopState(state);
		}

		public void Stop(string __name)
		{
			AnimationState state;
			if (_states.TryGetValue(__name, out state)) StopState(state);
		}

		private static void StopState(AnimationState __state)
		{
			__state.enabled = false;
			__state.time = 0f;
		}
	}

	public class AnimationState
	{
		public AnimationState(string __name) { name = __name; }

		public string name;
		/// <summary>True while the state plays.</summary>
		public bool enabled;
		public float weight;
		public float time;
		public int layer;
	}

	public class AnimationClip : Object
	{
	}
}
