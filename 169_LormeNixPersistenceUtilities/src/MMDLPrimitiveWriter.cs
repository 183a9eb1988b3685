using System;
using System.IO;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    ///     Extends <see cref="BinaryWriter" />.  This class is for including special consideration to write out primitive types.
    /// </summary>
    public class MMDLPrimitiveWriter : BinaryWriter
    {
        /// <summary>
        ///     A reference record for primitive output.
        /// </summary>
        byte[] byteStore = new byte[8];  // 8 bytes = 64 bits, the longest primitive byte size

        /// <summary>
        ///     Creates an instance of <see cref="MMDLPrimitiveWriter" />.
        /// </summary>
        /// <param name="s">The <see cref="Stream" /> to write into.</param>
        public MMDLPrimitiveWriter(Stream s) : base(s) { }

        /// <summary>Writes a collection of t.</summary>
        public void Write(int[] v)
        {
            // A null array is written as count -1, with no elements, so the reader can return null
            // instead of an empty array.
            int n = v == null ? -1 : v.Length;
            Write(n);
            for (int i = 0; i < n; ++i)
            {
                Write(v[i]);
            }
        }

        /// <summary>Writes a collection of t.</summary>
        public void Write(float[] v)
        {
            int n = v == null ? -1 : v.Length;
            Write(n);
            for (int i = 0; i < n; ++i)
            {
                Write(v[i]);
            }
        }

        /// <summary>Writes a (.Net) Guid.</summary>
        public void Write(Guid v)
        {
            // Only the raw 16 bytes are written, with no length prefix, as ReadGuid expects.
            Write(v.ToByteArray());
        }

        /// <summary>
        ///     Write the lower 3 bytes of <paramref name="value"/> to the underlying stream.  3-byte primitives are not
        ///     directly supported in the LORMENIX framework, but we can form 4-byte UInt32
        ///     unsigned by using 0 as on its high byte.
        /// </summary>
        public void WriteUInt24(UInt32 value)
        {
            // The high byte is dropped. For example, 0x12345678 is written as 78 56 34 and reads
            // back as 0x345678.
            byteStore[0] = (byte)value;         // byte 1, bits  0-7
            byteStore[1] = (byte)(value >> 8);  // byte 2, bits  8-15
            byteStore[2] = (byte)(value >> 16); // byte 3, bits 16-23
            this.Write(this.byteStore, 0, 3);
        }
    }
}
