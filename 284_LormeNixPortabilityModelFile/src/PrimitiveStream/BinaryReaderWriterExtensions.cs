using System.IO;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
    /// <summary>
    /// Binary Reader/Writer Extension methods.
    /// </summary>
    public static class BinaryReaderWriterExtensions
    {
        /// <summary>
        /// Writes a <see cref="byte"/> or <see cref="short"/>, based on if the short flag is true or false.
        /// </summary>
        /// <param name="writer">Binary Writer.</param>
        /// <param name="value">Value.</param>
        /// <param name="writeShort">Use short flag.</param>
        public static void WriteByteOrShort(this BinaryWriter writer, int value, bool writeShort)
        {
            if (writeShort)
            {
                // The cast keeps only the low 16 bits and never throws in an unchecked context, so
                // 70000 is written as 4464 and -1 as 65535.
                writer.Write((ushort)value);
            }
            else
            {
                // Only the low 8 bits are kept, so 300 is written as 44.
                writer.Write((byte)value);
            }
        }

        /// <summary>
        /// Reads a <see cref="byte"/> or <see cref="short"/>, based on if the short flag is true or false.
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <param name="readShort">Use short flag.</param>
        /// <returns>Unsigned representation of the data stream.</returns>
        public static ushort ReadByteOrShort(this BinaryReader reader, bool readShort)
        {
            // The reader must pass the same flag the writer used, since nothing in the stream
            // records the width.
            if (readShort)
            {
                // Little-endian, as BinaryReader always reads.
                return reader.ReadUInt16();
            }
            else
            {
                return reader.ReadByte();
            }
        }
    }
}
