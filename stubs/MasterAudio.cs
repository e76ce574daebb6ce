// Stand-in for Master Audio (the sound device): a played sound, a playlist change and the mute
// flags print a line instead of making a sound.
using System;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        static bool mixerMuted, playlistsMuted;

        public static bool MixerMuted
        {
            get => mixerMuted;
            set { mixerMuted = value; Console.WriteLine("[audio] mixer muted: " + value); }
        }

        public static bool PlaylistsMuted
        {
            get => playlistsMuted;
            set { playlistsMuted = value; Console.WriteLine("[audio] playlists muted: " + value); }
        }

        public static void PlaySound(string sType) =>
            Console.WriteLine("[audio] sound " + sType + (mixerMuted ? " (muted)" : ""));

        public static void ChangePlaylistByName(string playlistName) =>
            Console.WriteLine("[audio] playlist " + playlistName + (playlistsMuted ? " (muted)" : ""));
    }
}
