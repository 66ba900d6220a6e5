// Stand-in for the engine's audio (not the engine): which clip a source plays and until when, from the
// clip's length in game time; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private bool _played;
		private float _startTime;

		public float volume = 1f;
		public bool loop;

		/// <summary>Setting another clip stops the one playing, as in the engine.</summary>
		public AudioClip clip
		{
			get { return _clip; }
			set { if (value != _clip) _played = false; _clip = value; }
		}

		/// <summary>From Play until Stop, or until the clip's length has passed (never, when looping).</summary>
		public bool isPlaying
		{
			get { return _played && (loop || Time.time < _startTime + _clip.length); }
		}

		/// <summary>Starts the clip from its beginning; without a clip nothing plays.</summary>
		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float __delay)
		{
			if (_clip == null) return;
			_played = true;
			_startTime = Time.time + __delay;
		}

		public void Stop()
		{
			_played = false;
		}
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Seconds; set by the host, since no sound is loaded.</summary>
		public float length { get; set; }
	}
}
