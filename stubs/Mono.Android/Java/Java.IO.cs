// Stand-in for Java.IO: File (a path on the host's file system) and the streams, readers and exceptions that
// the app calls. Reads follow Java: Read returns -1 at the end of the data.
using System;
using System.Linq;

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";
        public File(string path) { Path = path; }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }
        public File(File parent, string child) : this(parent.Path, child) { }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        /// <summary>
        /// Same as AbsolutePath here, so symbolic links stay unresolved, while Java's
        /// getCanonicalPath resolves them.
        /// </summary>
        public string CanonicalPath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));
        public string Parent => System.IO.Path.GetDirectoryName(Path.TrimEnd('/'));
        public File ParentFile => Parent is string p && p.Length > 0 ? new File(p) : null;
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool IsDirectory => System.IO.Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);
        public bool Mkdirs()
        {
            if (System.IO.Directory.Exists(Path)) return false;
            // If a plain file already sits at Path, Directory.CreateDirectory throws an
            // IOException here, where Java's mkdirs just returns false.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }
        /// <summary>Creates the file if it is not there (Java: true if it was created); the folder must exist.</summary>
        public bool CreateNewFile()
        {
            if (Exists()) return false;
            try { using (new System.IO.FileStream(Path, System.IO.FileMode.CreateNew)) { } }
            catch (System.IO.DirectoryNotFoundException e) { throw new IOException(e.Message); }
            return true;
        }
        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            if (System.IO.Directory.Exists(Path))
            {
                if (System.IO.Directory.EnumerateFileSystemEntries(Path).Any()) return false;
                System.IO.Directory.Delete(Path);
                return true;
            }
            return false;
        }
        public File[] ListFiles() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(Path).OrderBy(x => x).Select(x => new File(x)).ToArray() : null;
        public string[] List() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(Path).Select(System.IO.Path.GetFileName).OrderBy(x => x).ToArray() : null;
        public long Length() => System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0;
        public override string ToString() => Path;
    }

    public partial class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception inner) : base(message, inner) { }
    }

    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    public partial class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException() { }
        public UnsupportedEncodingException(string message) : base(message) { }
    }

    public abstract partial class InputStream : Java.Lang.Object
    {
        /// <summary>Reads up to count bytes; -1 at the end of the data.</summary>
        public abstract int Read(byte[] buffer, int offset, int count);
        public int Read(byte[] buffer) => Read(buffer, 0, buffer.Length);
        public int Read() { var b = new byte[1]; return Read(b, 0, 1) <= 0 ? -1 : b[0]; }
        /// <summary>
        /// An empty body here, so Reset on a stream without its own override does nothing, unlike
        /// Java's InputStream.reset, which throws an IOException because marks are unsupported.
        /// </summary>
        public virtual void Reset() { }
        public virtual void Close() { }
    }

    public partial class FileInputStream : InputStream
    {
        readonly System.IO.FileStream stream;
        public FileInputStream(File file) : this(file.Path) { }
        public FileInputStream(string path)
        {
            try { stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite); }
            catch (System.Exception e) when (e is System.IO.FileNotFoundException || e is System.IO.DirectoryNotFoundException)
            { throw new FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)"); }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0) return 0;
            int n = stream.Read(buffer, offset, count);
            return n == 0 ? -1 : n;
        }
        public override void Close() => stream.Dispose();
    }

    public partial class ByteArrayInputStream : InputStream
    {
        readonly byte[] data;
        int position;
        public ByteArrayInputStream(byte[] data) { this.data = data; }
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (position >= data.Length) return -1;
            int n = System.Math.Min(count, data.Length - position);
            Array.Copy(data, position, buffer, offset, n);
            position += n;
            return n;
        }
        public override void Reset() => position = 0;
    }

    public abstract partial class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] buffer, int offset, int count);
        public void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public void Write(int oneByte) => Write(new[] { (byte)oneByte }, 0, 1);
        public virtual void Flush() { }
        public virtual void Close() { }
    }

    public partial class FileOutputStream : OutputStream
    {
        readonly System.IO.FileStream stream;
        public FileOutputStream(File file) : this(file.Path, false) { }
        public FileOutputStream(File file, bool append) : this(file.Path, append) { }
        public FileOutputStream(string path) : this(path, false) { }
        public FileOutputStream(string path, bool append)
        {
            // A refused access is reported with the same ENOENT message as a missing folder here,
            // while Android reports it as EACCES (Permission denied).
            try { stream = new System.IO.FileStream(path, append ? System.IO.FileMode.Append : System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite); }
            catch (System.Exception e) when (e is System.IO.DirectoryNotFoundException || e is UnauthorizedAccessException)
            { throw new FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)"); }
        }
        public override void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);
        public override void Flush() => stream.Flush();
        public override void Close() => stream.Dispose();
    }

    public abstract partial class Reader : Java.Lang.Object
    {
        internal abstract System.IO.TextReader Text { get; }
        public virtual void Close() => Text.Dispose();
    }

    public partial class InputStreamReader : Reader
    {
        readonly System.IO.StreamReader reader;
        public InputStreamReader(System.IO.Stream stream) { reader = new System.IO.StreamReader(stream); }
        public InputStreamReader(System.IO.Stream stream, string charsetName) { reader = new System.IO.StreamReader(stream, Java.Lang.Charsets.Get(charsetName)); }
        internal override System.IO.TextReader Text => reader;
    }

    public partial class BufferedReader : Reader
    {
        readonly Reader inner;
        public BufferedReader(Reader reader) { inner = reader; }
        internal override System.IO.TextReader Text => inner.Text;
        public string ReadLine() => Text.ReadLine();
    }
}
