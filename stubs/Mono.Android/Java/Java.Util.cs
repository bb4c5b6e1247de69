// Stand-in for Java.Util: Date, Arrays, UUID, the iterator interfaces, Timer and TimerTask (one background thread
// per Timer, as Java's), and Java.Util.Zip over System.IO.Compression.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Java.Util
{
    public partial interface IEnumeration : Android.Runtime.IJavaObject
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    public partial interface IIterator : Android.Runtime.IJavaObject
    {
        bool HasNext { get; }
        Java.Lang.Object Next();
    }

    public partial interface IIterable : Android.Runtime.IJavaObject
    {
        IIterator Iterator();
    }

    /// <summary>An enumeration or iterator over a list of objects.</summary>
    internal sealed class ListIterator : Java.Lang.Object, IEnumeration, IIterator
    {
        readonly IList<Java.Lang.Object> items;
        int next;
        public ListIterator(IList<Java.Lang.Object> items) { this.items = items; }
        public bool HasMoreElements => next < items.Count;
        public bool HasNext => next < items.Count;
        public Java.Lang.Object NextElement() => next < items.Count ? items[next++] : throw new NoSuchElementException();
        public Java.Lang.Object Next() => NextElement();
    }

    public partial class NoSuchElementException : Java.Lang.RuntimeException
    {
        public NoSuchElementException() { }
    }

    /// <summary>A point in time (milliseconds since 1970, UTC), as Java's Date.</summary>
    public partial class Date : Java.Lang.Object, IConvertible
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }
        public Date(long milliseconds) { Time = milliseconds; }
        public long Time { get; set; }
        internal DateTime Local => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;
        internal static Date FromLocal(DateTime local) => new Date(new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Local)).ToUnixTimeMilliseconds());
        /// <summary>
        /// Java's Date.toString also prints the time-zone abbreviation between the time and the
        /// year, but this format leaves it out.
        /// </summary>
        public override string ToString() => Local.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);

        // Convert.ToDateTime(date) gives the local time; Date converts to nothing else.
        public TypeCode GetTypeCode() => TypeCode.Object;
        public DateTime ToDateTime(IFormatProvider provider) => Local;
        public string ToString(IFormatProvider provider) => ToString();
        static InvalidCastException NoCast() => new InvalidCastException("Java.Util.Date converts only to DateTime");
        public bool ToBoolean(IFormatProvider provider) => throw NoCast();
        public byte ToByte(IFormatProvider provider) => throw NoCast();
        public char ToChar(IFormatProvider provider) => throw NoCast();
        public decimal ToDecimal(IFormatProvider provider) => throw NoCast();
        public double ToDouble(IFormatProvider provider) => throw NoCast();
        public short ToInt16(IFormatProvider provider) => throw NoCast();
        public int ToInt32(IFormatProvider provider) => throw NoCast();
        public long ToInt64(IFormatProvider provider) => throw NoCast();
        public sbyte ToSByte(IFormatProvider provider) => throw NoCast();
        public float ToSingle(IFormatProvider provider) => throw NoCast();
        public object ToType(Type conversionType, IFormatProvider provider) => conversionType == typeof(DateTime) ? Local : throw NoCast();
        public ushort ToUInt16(IFormatProvider provider) => throw NoCast();
        public uint ToUInt32(IFormatProvider provider) => throw NoCast();
        public ulong ToUInt64(IFormatProvider provider) => throw NoCast();
    }

    /// <summary>A language and region; the phone's default is the host's current culture.</summary>
    public partial class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo culture;
        Locale(System.Globalization.CultureInfo culture) { this.culture = culture; }
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
        public override string ToString() => culture.Name.Replace('-', '_');
    }

    public static partial class Arrays
    {
        public static void Fill(int[] a, int value) => Array.Fill(a, value);
        public static void Fill(byte[] a, byte value) => Array.Fill(a, value);
        public static void Fill(byte[] a, sbyte value) => Array.Fill(a, (byte)value);
        public static void Fill(sbyte[] a, sbyte value) => Array.Fill(a, value);
    }

    /// <summary>Runs its tasks one after another on its own background thread, as Java's Timer.</summary>
    public partial class Timer : Java.Lang.Object
    {
        readonly object gate = new object();
        readonly List<TimerTask> tasks = new List<TimerTask>();
        bool cancelled;
        public Timer() { }
        /// <summary>
        /// The isDaemon flag here and the name in the next constructor are ignored.
        /// </summary>
        public Timer(bool isDaemon) { }
        public Timer(string name) { }

        public void Schedule(TimerTask task, long delay) => Add(task, delay, -1);
        /// <summary>
        /// A period of zero or less schedules a single run here, where Java throws
        /// IllegalArgumentException for a non-positive period.
        /// </summary>
        public void Schedule(TimerTask task, long delay, long period) => Add(task, delay, period);

        void Add(TimerTask task, long delay, long period)
        {
            lock (gate)
            {
                if (cancelled) throw new Java.Lang.IllegalStateException("Timer was canceled");
                if (task.Timer != null) throw new Java.Lang.IllegalStateException("TimerTask is scheduled already");
                task.Owner = this;
                tasks.Add(task);
                task.Timer = new System.Threading.Timer(_ => Fire(task), null, delay, period > 0 ? period : System.Threading.Timeout.Infinite);
            }
        }

        void Fire(TimerTask task)
        {
            lock (gate)
            {
                if (cancelled || task.Cancelled) return;
                try { task.Run(); }
                catch (Exception e)
                {
                    Cancel();
                    // Java lets such an exception end only the Timer's own thread, but here the
                    // Timer is cancelled and a RuntimeException wrapping it is posted to the main
                    // looper.
                    Android.OS.Looper.MainLooper.Post(() => throw new Java.Lang.RuntimeException("Uncaught exception in Timer", e));
                }
            }
        }

        public void Cancel()
        {
            lock (gate)
            {
                cancelled = true;
                foreach (var t in tasks) t.Timer?.Dispose();
                tasks.Clear();
            }
        }
    }

    public abstract partial class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        internal System.Threading.Timer Timer;
        internal Timer Owner;
        internal volatile bool Cancelled;
        public abstract void Run();
        public bool Cancel()
        {
            // This is true whenever a System.Threading.Timer was set and the task was not
            // cancelled, even for a one-shot task that has already run, where Java's cancel
            // returns false.
            bool was = !Cancelled && Timer != null;
            Cancelled = true;
            Timer?.Dispose();
            return was;
        }
    }

    /// <summary>A UUID: Bluetooth sockets are made for one.</summary>
    public sealed partial class UUID : Java.Lang.Object
    {
        readonly System.Guid value;
        UUID(System.Guid value) { this.value = value; }
        /// <summary>
        /// Guid.Parse also accepts forms such as braces or no hyphens and throws FormatException on
        /// bad input, where Java's fromString throws IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));
        public override string ToString() => value.ToString();
    }
}

namespace Java.Util.Zip
{
    /// <summary>A zip archive read with System.IO.Compression.</summary>
    public partial class ZipFile : Java.Lang.Object
    {
        readonly System.IO.Compression.ZipArchive archive;
        public ZipFile(string name)
        {
            try { archive = System.IO.Compression.ZipFile.OpenRead(name); }
            catch (System.IO.FileNotFoundException) { throw new Java.IO.FileNotFoundException(name); }
            catch (System.IO.InvalidDataException e) { throw new ZipException(e.Message); }
            Name = name;
        }
        public ZipFile(Java.IO.File file) : this(file.Path) { }
        public string Name { get; }
        public int Size() => archive.Entries.Count;
        public Java.Util.IEnumeration Entries() => new Java.Util.ListIterator(archive.Entries.Select(e => (Java.Lang.Object)new ZipEntry(e)).ToList());
        public System.IO.Stream GetInputStream(ZipEntry entry) => entry.Entry.Open();
        public void Close() => archive.Dispose();
    }

    public partial class ZipEntry : Java.Lang.Object
    {
        internal readonly System.IO.Compression.ZipArchiveEntry Entry;
        internal ZipEntry(System.IO.Compression.ZipArchiveEntry entry) { Entry = entry; }
        public string Name => Entry.FullName;
        public long Size => Entry.Length;
        public bool IsDirectory => Entry.FullName.EndsWith("/");
        public override string ToString() => Name;
    }

    public partial class ZipException : Java.IO.IOException
    {
        public ZipException(string message) : base(message) { }
    }
}

namespace Java.Util.Regex { internal static class NamespaceAnchor { } }
namespace Java.Util.Logging { internal static class NamespaceAnchor { } }
namespace Java.Util.Jar { internal static class NamespaceAnchor { } }
namespace Java.Util.Concurrent { internal static class NamespaceAnchor { } }
namespace Java.Util.Concurrent.Atomic { internal static class NamespaceAnchor { } }
