// Stand-in for Unity's audio (Unity 4.6): AudioSource/AudioClip keep their state; nothing is heard.
// A source stops playing after clip.length of game time unless it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip here lasts one second at 44100 Hz, whereas Unity reports each clip's real
		/// length, sample count and frequency.
		/// </summary>
		public float length => 1f;
		public int samples => 44100;
		public int frequency => 44100;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		bool playing, paused;
		float startAt, offset;

		float Len => clip != null ? clip.length : 0f;
		float Elapsed => paused ? offset : offset + (Time.time - startAt) * Math.Abs(pitch);
		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (!loop && Elapsed >= Len) playing = false;
				return playing;
			}
		}
		public float time
		{
			get { if (!playing) return 0f; float e = Elapsed, l = Len; return l <= 0 ? 0f : loop ? e % l : Math.Min(e, l); }
			set { offset = value; startAt = Time.time; }
		}
		public int timeSamples
		{
			get => clip != null ? (int)(time * clip.frequency) : 0;
			set => time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f;
		}
		public void Play() { Play(0UL); }
		public void Play(ulong delay) { playing = true; paused = false; offset = 0f; startAt = Time.time + delay / 44100f; }
		public void Stop() { playing = false; paused = false; offset = 0f; }
		public void Pause() { if (playing && !paused) { offset = Elapsed; paused = true; } }
	}
}
