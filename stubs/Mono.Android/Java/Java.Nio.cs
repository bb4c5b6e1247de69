// Stand-in for Java.Nio buffers: a ByteBuffer is a byte array with a position and a limit, big-endian as Java's.
using System;

namespace Java.Nio
{
    public abstract partial class Buffer : Java.Lang.Object
    {
        internal int position, limit;
        internal abstract int Size { get; }
        public int Capacity() => Size;
        public int Position() => position;
        /// <summary>
        /// There is no range check here, while Java throws IllegalArgumentException for a position
        /// below zero or past the limit.
        /// </summary>
        public Buffer Position(int newPosition) { position = newPosition; return this; }
        public int Limit() => limit;
        public int Remaining() => limit - position;
        public Buffer Clear() { position = 0; limit = Size; return this; }
    }

    public partial class ByteBuffer : Buffer
    {
        readonly byte[] data;
        ByteBuffer(byte[] data) { this.data = data; limit = data.Length; }
        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(new byte[capacity]);
        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
        internal override int Size => data.Length;
        public byte[] Array() => data;

        void Need(int n) { if (position + n > limit) throw new BufferOverflowException(); }
        public ByteBuffer Put(byte b) { Need(1); data[position++] = b; return this; }
        /// <summary>
        /// Only the array bounds are checked here, not the limit that Java's absolute put enforces.
        /// </summary>
        public ByteBuffer Put(int index, byte b) { data[index] = b; return this; }
        public ByteBuffer Put(byte[] src) => Put(src, 0, src.Length);
        public ByteBuffer Put(byte[] src, int offset, int length) { Need(length); System.Array.Copy(src, offset, data, position, length); position += length; return this; }
        public ByteBuffer PutShort(short value) { Need(2); data[position++] = (byte)(value >> 8); data[position++] = (byte)value; return this; }
        public ByteBuffer PutInt(int value) { Need(4); for (int s = 24; s >= 0; s -= 8) data[position++] = (byte)(value >> s); return this; }

        public sbyte Get() { if (position >= limit) throw new BufferUnderflowException(); return (sbyte)data[position++]; }
        public sbyte Get(int index) => (sbyte)data[index];
        public ByteBuffer Get(byte[] dst) => Get(dst, 0, dst.Length);
        public ByteBuffer Get(byte[] dst, int offset, int length)
        {
            if (position + length > limit) throw new BufferUnderflowException();
            System.Array.Copy(data, position, dst, offset, length);
            position += length;
            return this;
        }
    }

    public partial class BufferOverflowException : Java.Lang.RuntimeException { }
    public partial class BufferUnderflowException : Java.Lang.RuntimeException { }
}

namespace Java.Nio.Channels { internal static class NamespaceAnchor { } }
