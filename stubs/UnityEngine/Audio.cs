// Stands in for Unity's engine: AudioClip (read from a WAV header) and AudioSource, which "plays"
// in real time and tells the host each clip started and stopped.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		internal static AudioClip FromWav(string file)
		{
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
			using var r = new BinaryReader(File.OpenRead(file));
			r.ReadBytes(12);
			int bits = 16, channels = 1, frequency = 0;
			while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
			{
				string id = new string(r.ReadChars(4));
				int size = r.ReadInt32();
				long next = r.BaseStream.Position + size + (size & 1);
				if (id == "fmt ")
				{
					r.ReadInt16();
					channels = r.ReadInt16();
					frequency = r.ReadInt32();
					r.ReadBytes(6);
					bits = r.ReadInt16();
				}
				else if (id == "data")
				{
					int samples = size / Math.Max(1, channels * bits / 8);
					clip.length = frequency > 0 ? (float)samples / frequency : 0;
					break;
				}
				r.BaseStream.Position = next;
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// The volume is stored but changes nothing in this stub, while in Unity it scales the
		/// source's output level.
		/// </summary>
		public float volume = 1;
		public bool loop, mute, playOnAwake = true;
		bool playing, paused;
		float startedAt, pausedAt;

		float Now => Time.unscaledTime;
		bool Sounding => playing && clip != null && (loop || (paused ? pausedAt : Now) - startedAt < clip.length);
		public bool isPlaying => Sounding && !paused;

		void Tell(string what) => Host.Print("[sound] " + what + " " + clip.name + (mute ? " (muted)" : ""));

		public void Play()
		{
			if (clip == null) return;
			playing = true; paused = false; startedAt = Now;
			Tell("play");
		}
		public void Stop()
		{
			if (Sounding) Tell("stop");
			playing = paused = false;
		}
		public void Pause() { if (!paused) { paused = true; pausedAt = Now; } }
		public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; } }

		internal override void OnEngineEnable(bool on)
		{
			if (on && playOnAwake) Play();
			else if (!on) Stop();
		}
	}
}
