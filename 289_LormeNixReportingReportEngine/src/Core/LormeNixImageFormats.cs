using System;
using System.Drawing.Imaging;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Image formats of the engine beside the GDI ones: a WPF drawing, which a page image holds
    /// as a Drawing object rather than as bytes.
    /// </summary>
    internal static class LormeNixImageFormats
    {
        internal static readonly ImageFormat WpfDrawing = new ImageFormat(new Guid("6f2a4c8e-3b1d-4e57-9a0c-5d7e8f1b2c34"));
    }

    /// <summary>
    /// A key of the image cache: two keys are equal when their bytes are.
    /// </summary>
    internal sealed class ImageKey : IEquatable<ImageKey>
    {
        private readonly byte[] _bytes;
        private readonly int _hash;

        internal ImageKey(byte[] bytes)
        {
            _bytes = bytes ?? new byte[0];
            unchecked
            {
                int hash = 17;
                foreach (byte b in _bytes)
                    hash = hash * 31 + b;
                _hash = hash;
            }
        }

        public bool Equals(ImageKey other)
        {
            if (other == null || other._hash != _hash || other._bytes.Length != _bytes.Length)
                return false;
            for (int i = 0; i < _bytes.Length; i++)
            {
                if (_bytes[i] != other._bytes[i])
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImageKey);
        }

        public override int GetHashCode()
        {
            return _hash;
        }
    }
}
