// Stand-in for Aced.Compression: AcedDeflator and AcedInflator, which compress and decompress byte
// arrays. The work is handed on to System.IO.Compression's DeflateStream. A compressed block is
// the 4-byte little-endian length of the original data followed by the deflated data; the gaps
// are bytes left free before and after the block in the returned array.
using System;
using System.IO;
using System.IO.Compression;

namespace Aced.Compression
{
    public enum AcedCompressionLevel
    {
        Store,
        Fastest,
        Fast,
        Normal,
        Maximum,
    }

    public class AcedDeflator
    {
        private static AcedDeflator _instance;

        public static AcedDeflator Instance
        {
            get { return _instance ?? (_instance = new AcedDeflator()); }
        }

        /// <summary>Gives back the shared instance; the next Instance makes a new one.</summary>
        public static void Release()
        {
            _instance = null;
        }

        public byte[] Compress(byte[] sourceBytes, int sourceIndex, int sourceLength, AcedCompressionLevel compressionLevel, int beforeGap, int afterGap)
        {
            using (MemoryStream output = new MemoryStream())
            {
                output.Write(new byte[beforeGap], 0, beforeGap);
                output.Write(BitConverter.GetBytes(sourceLength), 0, 4);
                if (compressionLevel == AcedCompressionLevel.Store)
                {
                    output.WriteByte(0);
                    output.Write(sourceBytes, sourceIndex, sourceLength);
                }
                else
                {
                    output.WriteByte(1);
                    CompressionLevel level = compressionLevel == AcedCompressionLevel.Maximum || compressionLevel == AcedCompressionLevel.Normal
                        ? CompressionLevel.Optimal : CompressionLevel.Fastest;
                    using (DeflateStream deflate = new DeflateStream(output, level, true))
                    {
                        deflate.Write(sourceBytes, sourceIndex, sourceLength);
                    }
                }
                output.Write(new byte[afterGap], 0, afterGap);
                return output.ToArray();
            }
        }
    }

    public class AcedInflator
    {
        private static AcedInflator _instance;

        public static AcedInflator Instance
        {
            get { return _instance ?? (_instance = new AcedInflator()); }
        }

        public static void Release()
        {
            _instance = null;
        }

        /// <summary>Decompresses the block that starts at sourceIndex.</summary>
        public byte[] Decompress(byte[] sourceBytes, int sourceIndex, int beforeGap, int afterGap)
        {
            int length = BitConverter.ToInt32(sourceBytes, sourceIndex);
            byte[] result = new byte[beforeGap + length + afterGap];
            int dataIndex = sourceIndex + 5;
            if (sourceBytes[sourceIndex + 4] == 0)
            {
                Buffer.BlockCopy(sourceBytes, dataIndex, result, beforeGap, length);
                return result;
            }

            using (MemoryStream input = new MemoryStream(sourceBytes, dataIndex, sourceBytes.Length - dataIndex))
            using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
            {
                int read = 0;
                while (read < length)
                {
                    int count = inflate.Read(result, beforeGap + read, length - read);
                    if (count == 0)
                    {
                        throw new InvalidDataException("The compressed data ends early.");
                    }
                    read += count;
                }
            }
            return result;
        }
    }
}
