// Stand-in for Android.Media: there is no speaker here, so players and sound pools are silent. They
// keep their state (playing, looping, loaded sounds) so that the app's checks of it behave.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5, Dtmf = 8 }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }

    public partial class MediaPlayer : Java.Lang.Object
    {
        public MediaPlayer() { }
        public static MediaPlayer Create(Context context, Android.Net.Uri uri) => new MediaPlayer { source = uri?.ToString() };
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { source = "res:" + resid };

        string source;
        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }
        public event EventHandler Completion;

        public void SetDataSource(string path) => source = path;
        public void SetAudioStreamType(Stream streamType) { }
        public void SetVolume(float left, float right) { }
        public void Prepare() { if (source == null) throw new InvalidOperationException("no data source"); }
        public void PrepareAsync() => Prepare();
        /// <summary>Silent: the sound ends at once unless it loops.</summary>
        public void Start()
        {
            IsPlaying = Looping;
            if (!Looping) Android.OS.Looper.MainLooper.Post(() => Completion?.Invoke(this, EventArgs.Empty));
        }
        public void Pause() => IsPlaying = false;
        public void Stop() => IsPlaying = false;
        public void Reset() { IsPlaying = false; source = null; }
        public void Release() { IsPlaying = false; source = null; }
        public int Duration => 0;
        public int CurrentPosition => 0;
    }

    public partial class SoundPool : Java.Lang.Object
    {
        readonly List<string> sounds = new List<string>();
        public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }
        /// <summary>Loads a sound; the returned id counts from 1 as Android's do.</summary>
        public int Load(Context context, int resId, int priority) { sounds.Add("res:" + resId); return sounds.Count; }
        public int Load(string path, int priority) { sounds.Add(path); return sounds.Count; }
        /// <summary>Silent. Returns a stream id, or 0 when the sound id is unknown.</summary>
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate) =>
            soundID >= 1 && soundID <= sounds.Count ? soundID : 0;
        public void Stop(int streamID) { }
        public bool Unload(int soundID) => soundID >= 1 && soundID <= sounds.Count;
        public void Release() => sounds.Clear();
    }

    public partial class Ringtone : Java.Lang.Object
    {
        internal Ringtone() { }
        public bool IsPlaying { get; private set; }
        public void Play() { }
        public void Stop() => IsPlaying = false;
    }

    public partial class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Alarm ? "alarm_alert" : type == RingtoneType.Notification ? "notification_sound" : "ringtone"));
        public static Ringtone GetRingtone(Context context, Android.Net.Uri uri) => new Ringtone();
    }

    public partial class AudioManager : Java.Lang.Object
    {
        internal static readonly AudioManager Instance = new AudioManager();
        AudioManager() { }
        public RingerMode RingerMode { get; set; } = RingerMode.Normal;
        public int GetStreamVolume(Stream stream) => 7;
        public int GetStreamMaxVolume(Stream stream) => 15;
        public void SetStreamVolume(Stream stream, int index, int flags) { }
    }
}
