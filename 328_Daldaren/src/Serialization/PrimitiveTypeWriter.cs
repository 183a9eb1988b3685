using System;
using System.IO;

namespace Daldaren.Serialization
{
    /// <summary>
    /// Convenience class that wraps a standard MemoryStream
    /// and a standard BinaryWriter.
    /// </summary>
    public class PrimitiveTypeWriter : IDisposable
    {
        private MemoryStream _stream;
        private BinaryWriter _writer;

        /// <summary>
        /// Gets the underlying binary writer.
        /// </summary>
        public BinaryWriter Writer { get { return _writer; } }

        /// <summary>
        /// Constructor that initializes the backing MemoryStream
        /// and BinaryWriter.
        /// </summary>
        public PrimitiveTypeWriter()
        {
            // The stream grows as needed; the other constructor only presets its starting
            // capacity.
            _stream = new MemoryStream();
            _writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// Overload that allows specifying the initial MemoryStream size.
        /// </summary>
        /// <param name="sizeOf">Amount to initialize the memory stream to.</param>
        public PrimitiveTypeWriter(int sizeOf)
        {
            _stream = new MemoryStream(sizeOf);
            _writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// Supports inline 'using' syntax.
        /// </summary>
        public void Dispose()
        {
            if (_writer != null)
            {
                // Closing the writer also closes the stream. Fields are nulled so calling Dispose
                // after Close, or twice, does nothing.
                _writer.Close();
                _writer = null;
            }

            if (_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }
        }

        /// <summary>
        /// Closes the backing stream, and returns the
        /// bytes in the backing stream as an array.
        /// </summary>
        /// <returns>Byte array containing input written by this writer.</returns>
        public byte[] Close()
        {
            // Order matters: flush and close the writer first so no buffered bytes are lost.
            // ToArray still works on a closed MemoryStream. After this call the instance cannot
            // write again.
            _stream.Flush();
            _writer.Close();
            _writer = null;

            byte[] outArray = _stream.ToArray();

            _stream.Close();
            _stream.Dispose();
            _stream = null;

            return outArray;
        }

        #region Writing

        /// <summary>
        /// Write a boolean.
        /// </summary>
        /// <param name="v">Boolean to write.</param>
        public void Write(bool v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Write a byte.
        /// </summary>
        /// <param name="v">Byte to write.</param>
        public void Write(byte v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Write a number.
        /// </summary>
        /// <param name="v">Number to write.</param>
        public void Write(int v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Write a long.
        /// </summary>
        /// <param name="v">Long to write.</param>
        public void Write(long v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Write a float.
        /// </summary>
        /// <param name="v">Float to write.</param>
        public void Write(float v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Write a string.
        /// </summary>
        /// <param name="v">String to write.</param>
        public void Write(string v)
        {
            // Strings are length-prefixed, with the length written as a 7-bit encoded integer. A
            // null string throws.
            _writer.Write(v);
        }

        /// <summary>
        /// Write a guid.
        /// </summary>
        /// <param name="v">Guid to write.</param>
        public void Write(Guid v)
        {
            // Always 16 bytes with no length prefix, so a reader must read exactly 16.
            _writer.Write(v.ToByteArray());
        }

        /// <summary>
        /// Write a DateTime
        /// </summary>
        /// <param name="v">DateTime to write.</param>
        public void Write(DateTime v)
        {
            // ToBinary keeps the DateTime Kind in one 8-byte long.
            _writer.Write(v.ToBinary());
        }

        /// <summary>
        /// Write an array of input to the binary stream.
        /// </summary>
        /// <param name="v">Array of input to write.</param>
        public void Write(int[] v)
        {
            // The count is -1 for a null array and 0 for an empty one, so a reader can tell them
            // apart. For example, {3, 5} takes 4 + 2 × 4 = 12 bytes.
            int count = (v == null) ? (-1) : (v.Length);
            _writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                _writer.Write(v[i]);
            }
        }

        /// <summary>
        /// Write an array of input to the binary stream.
        /// </summary>
        /// <param name="v">Array of input to write.</param>
        public void Write(float[] v)
        {
            // Same layout as int arrays: count -1 for null, then 4 bytes per float.
            int count = (v == null) ? (-1) : (v.Length);
            _writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                _writer.Write(v[i]);
            }
        }

        /// <summary>
        /// Write an array of objects to the binary stream.
        /// </summary>
        /// <param name="v">Array of objects to write.</param>
        public void Write(string[] v)
        {
            // Count -1 for null, then each element length-prefixed. A null element throws.
            int count = (v == null) ? (-1) : (v.Length);
            _writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                _writer.Write(v[i]);
            }
        }

        /// <summary>
        /// Write an array of objects to the binary stream.
        /// </summary>
        /// <param name="v">Array of objects to write.</param>
        public void Write(Guid[] v)
        {
            // Count -1 for null, then 16 bytes per Guid; three Guids take 4 + 48 = 52 bytes.
            int count = (v == null) ? (-1) : (v.Length);
            _writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                Write(v[i]);
            }
        }
        #endregion
    }
}
