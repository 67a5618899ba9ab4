// Stand-in for Master Audio (DarkTonic.MasterAudio): sounds are logged, and the two volumes are
// saved in PlayerPrefs, 1 when unset.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void PlaySound(string sType)
        {
            Debug.Log("MasterAudio: play " + sType);
        }
    }

    public static class PersistentAudioSettings
    {
        public static float MixerVolume
        {
            get { return PlayerPrefs.GetFloat("MixerVolume", 1); }
            set { PlayerPrefs.SetFloat("MixerVolume", value); }
        }

        public static float MusicVolume
        {
            get { return PlayerPrefs.GetFloat("MusicVolume", 1); }
            set { PlayerPrefs.SetFloat("MusicVolume", value); }
        }
    }
}
