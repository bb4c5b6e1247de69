// Stand-in for Android.OS.Bundle: a plain key/value store, as Android's is.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }

        public bool ContainsKey(string key) => key != null && Values.ContainsKey(key);
        /// <summary>
        /// Remove(null) throws ArgumentNullException from Dictionary here; Android's Bundle accepts
        /// null as a key.
        /// </summary>
        public void Remove(string key) => Values.Remove(key);
        public bool IsEmpty => Values.Count == 0;
        public int Size() => Values.Count;
        public object Get(string key) => key != null && Values.TryGetValue(key, out var v) ? v : null;
        /// <summary>
        /// A null key is dropped here, and ContainsKey and Get never find one; Android stores null
        /// as a key like any other.
        /// </summary>
        internal void Put(string key, object value) { if (key != null) Values[key] = value; }
        T GetOr<T>(string key, T fallback) => Get(key) is T t ? t : fallback;

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutByteArray(string key, byte[] value) => Put(key, value);
        public void PutAll(Bundle other) { if (other != null) foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }

        // A value of another kind is not a string: Android answers null (or the default) for it.
        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
        public int GetInt(string key) => GetOr(key, 0);
        public int GetInt(string key, int defaultValue) => GetOr(key, defaultValue);
        public long GetLong(string key) => GetOr(key, 0L);
        public long GetLong(string key, long defaultValue) => GetOr(key, defaultValue);
        public bool GetBoolean(string key) => GetOr(key, false);
        public bool GetBoolean(string key, bool defaultValue) => GetOr(key, defaultValue);
        public double GetDouble(string key) => GetOr(key, 0d);
        public float GetFloat(string key) => GetOr(key, 0f);
        public byte[] GetByteArray(string key) => GetOr<byte[]>(key, null);
        public string[] GetStringArray(string key) => GetOr<string[]>(key, null);
        public IList<string> GetStringArrayList(string key) => GetOr<IList<string>>(key, null);
        public Bundle GetBundle(string key) => GetOr<Bundle>(key, null);
    }
}
