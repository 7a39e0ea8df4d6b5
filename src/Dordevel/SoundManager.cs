using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Plays the clips "Sounds/&lt;name&gt;" from AudioSources on one GameObject kept across scenes
    /// (made again when destroyed): one looping music source and any number of sound sources.
    /// The levels and the vibration setting are kept in PlayerPrefs.
    /// </summary>
    public static class SoundManager
    {
        private const string MusicKey = "SoundManager_Music";
        private const string SoundKey = "SoundManager_Sound";
        private const string VibrationKey = "SoundManager_Vibration";

        private static GameObject holder;
        private static AudioSource music;

        public static float MusicVolume
        {
            get { return PlayerPrefs.GetFloat(MusicKey, 1f); }
        }

        public static float SoundVolume
        {
            get { return PlayerPrefs.GetFloat(SoundKey, 1f); }
        }

        public static bool Vibration
        {
            get { return PlayerPrefs.GetInt(VibrationKey, 1) == 1; }
        }

        private static GameObject GetHolder()
        {
            if (holder == null)
            {
                holder = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(holder);
                music = holder.AddComponent<AudioSource>();
            }

            return holder;
        }

        /// <summary>
        /// Plays the clip on a sound source that is not playing (a new one when all are busy)
        /// and returns that source.
        /// </summary>
        public static AudioSource Play(string name, bool loop = false)
        {
            AudioSource source = null;
            foreach (AudioSource candidate in GetHolder().GetComponents<AudioSource>())
            {
                if (candidate != music && !candidate.isPlaying)
                {
                    source = candidate;
                    break;
                }
            }

            if (source == null)
            {
                source = holder.AddComponent<AudioSource>();
            }

            source.clip = Resources.Load<AudioClip>("Sounds/" + name);
            source.loop = loop;
            source.volume = SoundVolume;
            source.Play();
            return source;
        }

        public static void PlayClick()
        {
            Play("click");
        }

        public static void PlayMusic(string name)
        {
            GetHolder();
            music.clip = Resources.Load<AudioClip>("Sounds/" + name);
            music.loop = true;
            music.volume = MusicVolume;
            music.Play();
        }

        public static void SetMusicLevel(float level)
        {
            PlayerPrefs.SetFloat(MusicKey, level);
            PlayerPrefs.Save();
            GetHolder();
            music.volume = level;
        }

        public static void SetSoundLevel(float level)
        {
            PlayerPrefs.SetFloat(SoundKey, level);
            PlayerPrefs.Save();
            foreach (AudioSource source in GetHolder().GetComponents<AudioSource>())
            {
                if (source != music)
                {
                    source.volume = level;
                }
            }
        }

        public static void SetVibration(bool state)
        {
            PlayerPrefs.SetInt(VibrationKey, state ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
