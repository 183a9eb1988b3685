namespace LormeNix.ModelPersistence.Structure
{
   using System;
   using System.IO;

   /// <summary>
   /// Provides extensions for the BinaryWriter and BinaryReader class
   /// </summary>
   internal static class BinaryReaderWriterExtensions
   {
      /// <summary>
      /// Writes either a byte or a short to reduce memory consumption
      /// </summary>
      /// <param name="writer">The writer.</param>
      /// <param name="value">The value.</param>
      /// <param name="writeShort">if set to <c>true</c> write a short, otherwise writes a byte.</param>
      public static void WriteByteOrShort(this BinaryWriter writer, Int32 value, Boolean writeShort)
      {
         if(writeShort)
         {
            // Values must lie between 0 and 65535 to read back unchanged; the reader must get the
            // same flag.
            writer.Write((UInt16)value);
         }
         else
         {
            // Writes one byte instead of two, so the value must lie between 0 and 255.
            writer.Write((Byte)value);
         }
      }
      /// <summary>
      /// Reads the byte or short.
      /// </summary>
      /// <param name="reader">The reader.</param>
      /// <param name="readShort">if set to <c>true</c> read a short, otherwise read a byte.</param>
      /// <returns></returns>
      public static UInt16 ReadByteOrShort(this BinaryReader reader, Boolean readShort)
      {
         // Reading with a different flag than was written shifts every later read by one byte.
         if(readShort)
         {
            return reader.ReadUInt16();
         }
         return reader.ReadByte();
      }
   }
}
