using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Plays the clips of LocalizationManager by name on AudioSources of the service container,
    /// sorted into stream groups with their own volume and mute.
    /// </summary>
    public class AudioController : AgentObject<AudioController>
    {
        /// <summary>
        /// One AudioSource and what it was asked to play with.
        /// </summary>
        internal class Stream
        {
            public AudioSource source;
            public float volume;
            public bool ignore_pause;
            public bool paused;

            public bool IsFree()
            {
                return !source.isPlaying && !paused;
            }

            public void Stop()
            {
                if (source.isPlaying || paused)
                    source.Stop();
                paused = false;
            }
        }

        /// <summary>
        /// A group of streams. Its mute is kept in PlayerPrefs.
        /// </summary>
        public class Group
        {
            readonly StreamGroup id;
            readonly GameObject owner;
            internal readonly List<Stream> streams = new List<Stream>();
            float volume = 1f;
            bool muted;

            internal Group(StreamGroup id, GameObject owner)
            {
                this.id = id;
                this.owner = owner;
                muted = PlayerPrefs.GetInt(MutePref(), 0) == 1;
            }

            string MutePref()
            {
                return "AudioMuted" + id.ToString();
            }

            public bool IsMuted()
            {
                return muted;
            }

            public void Mute(bool param)
            {
                muted = param;
                for (int i = 0; i < streams.Count; i++)
                {
                    streams[i].source.mute = muted;
                }
                PlayerPrefs.SetInt(MutePref(), muted ? 1 : 0);
                NextFrameCall.SavePrefs();
            }

            public bool IsAnyStreamPlaying()
            {
                for (int i = 0; i < streams.Count; i++)
                {
                    if (streams[i].source.isPlaying)
                        return true;
                }
                return false;
            }

            internal void SetVolume(float param)
            {
                volume = param;
                for (int i = 0; i < streams.Count; i++)
                {
                    streams[i].source.volume = streams[i].volume * volume;
                }
            }

            internal void Play(AudioClip clip, float clip_volume, bool loop, bool ignore_pause)
            {
                Stream stream = null;
                for (int i = 0; i < streams.Count && stream == null; i++)
                {
                    if (streams[i].IsFree())
                        stream = streams[i];
                }
                if (stream == null)
                {
                    stream = new Stream { source = owner.AddComponent<AudioSource>() };
                    streams.Add(stream);
                }

                stream.volume = clip_volume;
                stream.ignore_pause = ignore_pause;
                stream.source.clip = clip;
                stream.source.volume = clip_volume * volume;
                stream.source.loop = loop;
                stream.source.mute = muted;
                stream.source.Play();
            }

            internal void Stop()
            {
                for (int i = 0; i < streams.Count; i++)
                {
                    streams[i].Stop();
                }
            }
        }

        /// <summary>
        /// A sound to play: AudioController.Play(name).IgnorePause().Start().
        /// </summary>
        public class Sound
        {
            readonly string name;
            readonly StreamGroup group;
            readonly float volume;
            readonly bool loop;
            bool ignore_pause;

            internal Sound(string name, StreamGroup group, float volume, bool loop)
            {
                this.name = name;
                this.group = group;
                this.volume = volume;
                this.loop = loop;
            }

            /// <summary>
            /// The sound goes on while the game is paused.
            /// </summary>
            public Sound IgnorePause()
            {
                ignore_pause = true;
                return this;
            }

            public void Start()
            {
                // A missing clip is logged by LocalizationManager and nothing plays.
                AudioClip clip = LocalizationManager.GetSound(name);
                if (clip != null)
                    GetGroup(group).Play(clip, volume, loop, ignore_pause);
            }
        }

        Dictionary<StreamGroup, Group> groups = new Dictionary<StreamGroup, Group>();

        public static Group GetGroup(StreamGroup group)
        {
            CheckAgent();
            Group result;
            if (!agent.groups.TryGetValue(group, out result))
            {
                result = new Group(group, agent.gameObject);
                agent.groups.Add(group, result);
            }
            return result;
        }

        public static Sound Play(string name)
        {
            return new Sound(name, StreamGroup.FX, 1f, false);
        }

        public static void PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = 1f, bool loop = false)
        {
            new Sound(name, group, volume, loop).Start();
        }

        /// <summary>
        /// Plays one of the names, chosen at random.
        /// </summary>
        public static void PlaySound(string[] names, StreamGroup group = StreamGroup.FX)
        {
            PlaySound(names[UnityEngine.Random.Range(0, names.Length)], group);
        }

        /// <summary>
        /// One music at a time: the same music goes on playing, another one replaces it.
        /// </summary>
        public static void PlayMusic(string name, float volume = 1f, bool loop = true)
        {
            if (IsSoundPlaying(name))
                return;
            Release(StreamGroup.MUSIC);
            PlaySound(name, StreamGroup.MUSIC, volume, loop);
        }

        public static void StopSound(string name)
        {
            ForEachStream(name, stream => stream.Stop());
        }

        public static bool IsSoundPlaying(string name)
        {
            bool playing = false;
            ForEachStream(name, stream => playing |= stream.source.isPlaying || stream.paused);
            return playing;
        }

        /// <summary>
        /// Stops every sound; the music too only when asked.
        /// </summary>
        public static void Release(bool music = false)
        {
            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
            {
                if (music || group != StreamGroup.MUSIC)
                    Release(group);
            }
        }

        public static void Release(StreamGroup group)
        {
            GetGroup(group).Stop();
        }

        /// <summary>
        /// Pauses every sound playing; they go on when the game pause ends.
        /// </summary>
        public static void Pause()
        {
            ForEachStream(null, stream => PauseStream(stream));
        }

        /// <summary>
        /// The game pause: pauses the sounds that do not ignore it, or lets the paused ones go on.
        /// </summary>
        internal static void SetGamePause(bool pause)
        {
            ForEachStream(null, stream =>
            {
                if (!pause && stream.paused)
                {
                    stream.paused = false;
                    stream.source.UnPause();
                }
                else if (pause && !stream.ignore_pause)
                {
                    PauseStream(stream);
                }
            });
        }

        static void PauseStream(Stream stream)
        {
            if (stream.source.isPlaying)
            {
                stream.source.Pause();
                stream.paused = true;
            }
        }

        public static void SetMusicVolume(float volume)
        {
            GetGroup(StreamGroup.MUSIC).SetVolume(volume);
        }

        /// <summary>
        /// Volume of every group but the music.
        /// </summary>
        public static void SetSoundsVolume(float volume)
        {
            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
            {
                if (group != StreamGroup.MUSIC)
                    GetGroup(group).SetVolume(volume);
            }
        }

        /// <summary>
        /// Mutes or unmutes every group; the music too only when asked.
        /// </summary>
        public static void MuteAllStreams(bool mute, bool music)
        {
            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
            {
                if (music || group != StreamGroup.MUSIC)
                    GetGroup(group).Mute(mute);
            }
        }

        /// <summary>
        /// Visits the streams of every group that hold the named clip (all streams when name is null).
        /// </summary>
        static void ForEachStream(string name, Action<Stream> action)
        {
            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
            {
                List<Stream> streams = GetGroup(group).streams;
                for (int i = 0; i < streams.Count; i++)
                {
                    AudioClip clip = streams[i].source.clip;
                    if (name == null || (clip != null && string.Equals(clip.name, name, StringComparison.OrdinalIgnoreCase)))
                        action(streams[i]);
                }
            }
        }
    }
}
