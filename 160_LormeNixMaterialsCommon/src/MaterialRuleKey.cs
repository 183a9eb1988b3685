/*
 * Identifies a material rule by its entity Guid and carries the scheme key it belongs to.
 * Identity, hashing and ordering use only the entity Guid; IsValid is taken entirely from the
 * scheme key.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class MaterialRuleKey : IComparable<MaterialRuleKey>
    {
        private readonly MaterialSchemeKey _schemeKey;
        private readonly Guid _entityId;

        public MaterialSchemeKey    SchemeKey { get { return _schemeKey; } }
        public Guid                 EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Reads _schemeKey directly, so it must not be null; MaterialSchemeKey.IsValid is true
            // only when that scheme has a non-empty block Guid.
            get { return (_schemeKey.IsValid == true); }
        }

        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        public MaterialRuleKey(MaterialSchemeKey schemeKey, Guid entityId)
        {
            _schemeKey = schemeKey;
            _entityId = entityId;
        }

        /// <summary>
        /// Uses MaterialSchemeKey.Empty, whose block Guid is empty, so a key made here is never
        /// valid, even with a real entity Guid.
        /// </summary>
        public MaterialRuleKey(Guid entityId) : this(MaterialSchemeKey.Empty, entityId)
        {
        }

        private MaterialRuleKey() : this(Guid.Empty)
        {
        }

        #region IComparable<MaterialRuleKey>  Members

        public int CompareTo(MaterialRuleKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }
        #endregion

        #region Equality Support

        public static bool operator ==(MaterialRuleKey k1, MaterialRuleKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(MaterialRuleKey k1, MaterialRuleKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            MaterialRuleKey key = obj as MaterialRuleKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        /// <summary>
        /// Built from MaterialSchemeKey.Empty when this type is first used; it equals every other
        /// rule key whose entity Guid is Guid.Empty, whatever its scheme.
        /// </summary>
        private static readonly MaterialRuleKey _empty = new MaterialRuleKey();
        public static MaterialRuleKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
