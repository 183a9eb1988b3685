using System;
using System.IO;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    ///     Extends <see cref="BinaryReader" />.  This class is for including special consideration to read in primitive types.
    ///     Note:  byte's methods have no overhead we could not be argue should be included here.
    /// </summary>
    public class MMDLPrimitiveReader : BinaryReader
    {
        /// <summary>
        ///     Creates an instance of <see cref="MMDLPrimitiveReader" />.
        /// </summary>
        /// <param name="s">The <see cref="Stream" /> to read from.</param>
        public MMDLPrimitiveReader(Stream s) : base(s) { }

        /// <summary>Reads an array of 4-byte floats.</summary>
        public float[] ReadFloatArray()
        {
            float[] v = null;
            // A count of -1 is what MMDLPrimitiveWriter writes for a null array, and it reads back
            // as null. Any other negative count also yields null.
            int valueCount = ReadInt32();
            if (-1 < valueCount)
            {
                // The size is checked before allocating, so a corrupt count fails with
                // EndOfStreamException instead of allocating a huge array.
                EnsureAvailable(valueCount, sizeof(float));
                v = new float[valueCount];
                for (int i = 0, n = valueCount; i < n; ++i)
                {
                    v[i] = ReadSingle();
                }
            }
            return v;
        }

        /// <summary>Reads an array of 4-byte ints.</summary>
        public int[] ReadIntArray()
        {
            int[] v = null;
            // Same -1-for-null convention as ReadFloatArray.
            int valueCount = ReadInt32();
            if (-1 < valueCount)
            {
                EnsureAvailable(valueCount, sizeof(int));
                v = new int[valueCount];
                for (int i = 0, n = valueCount; i < n; ++i)
                {
                    v[i] = ReadInt32();
                }
            }
            return v;
        }

        /// <summary>Throws if the stream cannot hold the given number of elements.</summary>
        private void EnsureAvailable(int count, int elementSize)
        {
            Stream s = BaseStream;
            // The check runs only on seekable streams. The long cast keeps count times size from
            // overflowing int. For example, 600,000,000 elements of 4 bytes is 2.4e9 bytes.
            if (s.CanSeek && (long)count * elementSize > s.Length - s.Position)
            {
                throw new EndOfStreamException();
            }
        }

        /// <summary>Reads a (.Net) Guid.</summary>
        public Guid ReadGuid()
        {
            // Pairs with MMDLPrimitiveWriter.Write(Guid), which writes exactly the 16 bytes with
            // no length prefix.
            return new Guid(ReadBytes(16));
        }

        /// <summary>
        ///     Read 3 bytes from the underlying stream.  Value is returned as a 4-byte
        ///     unsigned integer.
        /// </summary>
        /// <returns><see cref="System.UInt32"/> value of the read.</returns>
        public UInt32 ReadUInt24()
        {
            // The low byte comes first, matching WriteUInt24. Bytes 78 56 34 read back as
            // 0x345678.
            return  (uint)this.ReadByte() |
                    (uint)this.ReadByte() << 8 |
                    (uint)this.ReadByte() << 16;
        }
    }
}
