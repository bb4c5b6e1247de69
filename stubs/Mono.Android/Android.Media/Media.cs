// Stand-in for Android.Media: there is no speaker here, so players and sound pools are silent.
using System.Collections.Generic;
using Android.Content;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }

    public partial class MediaPlayer : Java.Lang.Object
    {
        MediaPlayer() { }
        public static MediaPlayer Create(Context context, Android.Net.Uri uri) => uri == null ? null : new MediaPlayer();
        /// <summary>Silent: nothing plays.</summary>
        public void Start() { }
    }

    public partial class SoundPool : Java.Lang.Object
    {
        readonly List<int> sounds = new List<int>();
        public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }
        /// <summary>Loads a sound; the returned id counts from 1 as Android's do.</summary>
        public int Load(Context context, int resId, int priority) { sounds.Add(resId); return sounds.Count; }
        /// <summary>Silent. Returns a stream id, or 0 when the sound id is unknown.</summary>
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate) =>
            soundID >= 1 && soundID <= sounds.Count ? soundID : 0;
    }
}
