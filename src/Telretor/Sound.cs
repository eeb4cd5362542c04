using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// Sound effects switch; the state is saved in PlayerPrefs and is On at first.
    /// </summary>
    public static class Sound
    {
        public enum State
        {
            On,
            Off
        }

        public static State state
        {
            get { return (State)PlayerPrefs.GetInt("Sound"); }
            private set { PlayerPrefs.SetInt("Sound", (int)value); }
        }

        public static void ChangeState()
        {
            state = state == State.On ? State.Off : State.On;
        }

        /// <summary>
        /// Volume and pitch are always set; the source plays only while sound is On.
        /// </summary>
        public static void Play(AudioSource audio, double volume, double pitch)
        {
            audio.volume = (float)volume;
            audio.pitch = (float)pitch;
            if (state == State.On)
                audio.Play();
        }

        public static void Stop(AudioSource audio)
        {
            audio.Stop();
        }
    }
}
