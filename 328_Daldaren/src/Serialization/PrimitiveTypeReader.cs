using System;
using System.IO;

namespace Daldaren.Serialization
{
    /// <summary>
    /// Reads back, in the same order, the values that a PrimitiveTypeWriter wrote: wraps a
    /// MemoryStream over the written bytes and a BinaryReader.
    /// </summary>
    public class PrimitiveTypeReader : IDisposable
    {
        private MemoryStream _stream;
        private BinaryReader _reader;

        /// <summary>
        /// Reads the bytes that PrimitiveTypeWriter.Close returned.
        /// </summary>
        public PrimitiveTypeReader(byte[] buffer)
        {
            _stream = new MemoryStream(buffer, false);
            _reader = new BinaryReader(_stream);
        }

        public void Dispose()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public bool ReadBoolean() { return _reader.ReadBoolean(); }

        public byte ReadByte() { return _reader.ReadByte(); }

        public int ReadInt32() { return _reader.ReadInt32(); }

        public long ReadInt64() { return _reader.ReadInt64(); }

        public string ReadString() { return _reader.ReadString(); }

        /// <summary>
        /// A Guid is written as its 16 bytes.
        /// </summary>
        public Guid ReadGuid() { return new Guid(_reader.ReadBytes(16)); }

        /// <summary>
        /// A DateTime is written as DateTime.ToBinary.
        /// </summary>
        public DateTime ReadDateTime() { return DateTime.FromBinary(_reader.ReadInt64()); }
    }
}
