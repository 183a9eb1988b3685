/*
 * Identifies a material within a block by pairing a block Guid with a MaterialKey. Unlike most of
 * the keys here, both parts take part in Equals, GetHashCode and CompareTo. Ordering goes first by
 * block Guid and then by the MaterialKey's own comparison. IsValid needs a non-empty block Guid
 * and a valid MaterialKey. The parameterless constructor is public, so callers can build keys with
 * the same contents as Empty, which pairs Guid.Empty with MaterialKey.Empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class InventoryMaterialKey : IComparable<InventoryMaterialKey>
    {
        private readonly Guid _blockKey;
        private readonly MaterialKey _materialKey;
        private static readonly InventoryMaterialKey _empty;
        public Guid BlockKey => _blockKey;
        public MaterialKey MaterialKey => _materialKey;
        public bool IsValid => _blockKey != Guid.Empty && _materialKey.IsValid;

        public InventoryMaterialKey(Guid blockKey, MaterialKey materialKey)
        {
            _blockKey = blockKey;
            _materialKey = materialKey;
        }

        public InventoryMaterialKey() : this(Guid.Empty, MaterialKey.Empty) { }

        public static bool operator ==(InventoryMaterialKey k1, InventoryMaterialKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(InventoryMaterialKey k1, InventoryMaterialKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            // XOR mixes both hashes, so keys that match in both parts hash alike, as Equals
            // requires.
            return _materialKey.GetHashCode() ^ _blockKey.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is InventoryMaterialKey key)
                return (_blockKey == key._blockKey && _materialKey.Equals(key._materialKey));

            return false;
        }

        public int CompareTo(InventoryMaterialKey other)
        {
            int result = _blockKey.CompareTo(other._blockKey);

            if (result != 0) return result;

            return _materialKey.CompareTo(other._materialKey);
        }

        public static InventoryMaterialKey Empty => _empty;

        static InventoryMaterialKey()
        {
            _empty = new InventoryMaterialKey();
        }
    }
}
