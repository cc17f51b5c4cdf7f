// Stand-in for Unity's engine (UnityEngine.AudioSource): no clips, nothing heard; Play is traced and time runs
// until Stop (so nothing plays on awake and nothing ends by itself).
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public bool loop;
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
			Host.Trace("sound " + name);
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

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineTick(float dt)
		{
			if (playing && !paused)
				timeField += dt;
		}
	}
}
