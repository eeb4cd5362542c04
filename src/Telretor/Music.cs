using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// Music switch, apart from Sound; saved in PlayerPrefs and On at first.
    /// </summary>
    public static class Music
    {
        public static Sound.State state
        {
            get { return (Sound.State)PlayerPrefs.GetInt("Music"); }
            private set { PlayerPrefs.SetInt("Music", (int)value); }
        }

        public static void ChangeState()
        {
            state = state == Sound.State.On ? Sound.State.Off : Sound.State.On;
        }
    }
}
