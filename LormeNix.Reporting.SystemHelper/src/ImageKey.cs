using System;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// A key of an image cache (the report engine's PDF images, the page drawing's bitmaps): two
    /// keys are equal when their bytes are.
    /// </summary>
    public sealed class ImageKey : IEquatable<ImageKey>
    {
        private readonly byte[] _bytes;
        private readonly int _hash;

        public ImageKey(byte[] bytes)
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
