/*
 * Holds a short quantity paired with a formula Guid, using the same content-based equality as the
 * length type. Value and FormulaId must both match, and the hash XORs the same two fields so equal
 * instances hash alike.
 */
using System;

namespace LormeNix.Materials.Model
{
    public class CompositeQuantity
    {
        private readonly short _value;
        private readonly Guid _formulaId;

        public short Value
        {
            get { return _value; }
        }

        public Guid FormulaId
        {
            get { return _formulaId; }
        }

        public CompositeQuantity(short value, Guid formulaId)
        {
            _value = value;
            _formulaId = formulaId;
        }

        public bool Same(CompositeQuantity item)
        {
            // Routes through the typed Equals, so null gives false.
            return Equals(item);
        }

        public static bool operator ==(CompositeQuantity a, CompositeQuantity b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(CompositeQuantity a, CompositeQuantity b)
        {
            return !(a == b);
        }

        public bool Equals(CompositeQuantity item)
        {
            if ((object)item == null)
            {
                return false;
            }

            // Short values compare exactly: 5 with Guid G equals 5 with G but not 5 with another
            // Guid.
            return Value == item.Value && FormulaId == item.FormulaId;
        }

        public override bool Equals(object obj)
        {
            // The as cast returns null for other types, which the typed overload then turns into
            // false.
            return Equals(obj as CompositeQuantity);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode() ^ FormulaId.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Value, FormulaId);
        }
    }
}
