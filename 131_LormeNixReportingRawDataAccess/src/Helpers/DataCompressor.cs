/*
 * Converts a string to UTF-16 little-endian bytes through Encoding.Unicode and compresses them at
 * maximum level with the Aced deflator. DecompressData reverses these steps. Both directions
 * assume the same encoding, so only data produced by CompressData round-trips to the original
 * string.
 */
using System.Text;
using Aced.Compression;

namespace LormeNix.Reporting.RawDataAccess.Helpers
{
    public static class DataCompressor
    {
        public static byte[] CompressData(string data)
        {
            byte[] dataAsBytes = Encoding.Unicode.GetBytes(data);
            byte[] compressedData = AcedDeflator.Instance.Compress(dataAsBytes, 0, dataAsBytes.Length, AcedCompressionLevel.Maximum, 0, 0);
            // The shared deflator instance is released right after each compression, and the
            // inflator is treated the same way below.
            AcedDeflator.Release();

            return compressedData;
        }

        public static string DecompressData(byte[] compressedData)
        {
            byte[] decompressedData = AcedInflator.Instance.Decompress(compressedData, 0, 0, 0);
            AcedInflator.Release();

            return Encoding.Unicode.GetString(decompressedData);
        }
    }
}
