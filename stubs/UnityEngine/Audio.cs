// Stand-in for Unity's engine (UnityEngine.AudioSource, AudioClip): nothing heard, Play is traced; time runs while playing.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; }

		AudioClip()
		{
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		float volumeField = 1f;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float timeField;

		public float volume
		{
			get { return volumeField; }
			set { volumeField = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public float time
		{
			get { return timeField; }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			timeField = 0f;
			Host.playing.Add(this);
			Host.Trace("sound " + (clip != null && !string.IsNullOrEmpty(clip.name) ? clip.name : name));
		}

		public void Stop()
		{
			playing = paused = false;
			timeField = 0f;
			Host.playing.Remove(this);
		}

		public void Pause()
		{
			paused = playing;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineTick(float dt)
		{
			if (!playing || paused)
				return;
			timeField += dt;
			float length = clip != null ? clip.length : 0f;
			if (length > 0f && timeField >= length)
			{
				if (loop)
					timeField %= length;
				else
					Stop();
			}
		}
	}
}
