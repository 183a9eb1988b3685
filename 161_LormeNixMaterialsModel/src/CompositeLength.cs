/*
 * Holds a float length paired with a formula Guid, and compares instances by content: Equals, Same
 * and the operators require both fields to match. The hash combines those same two fields, so
 * equal instances always produce equal hash codes.
 */
using System;

namespace LormeNix.Materials.Model
{
    public class CompositeLength
    {
        private readonly float _value;
        private readonly Guid _formulaId;

        public float Value
        {
            get { return _value; }
        }

        public Guid FormulaId
        {
            get { return _formulaId; }
        }

        public CompositeLength(float value, Guid formulaId)
        {
            _value = value;
            _formulaId = formulaId;
        }

        /// <summary>
        /// Delegates to the typed Equals, so a null argument yields false rather than throwing.
        /// </summary>
        public bool Same(CompositeLength item)
        {
            return Equals(item);
        }

        public static bool operator ==(CompositeLength a, CompositeLength b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if ((object) a == null || (object) b == null)
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(CompositeLength a, CompositeLength b)
        {
            return !(a == b);
        }

        public bool Equals(CompositeLength item)
        {
            if ((object) item == null)
            {
                return false;
            }

            // For example, 2.5f with Guid G equals another 2.5f with G but not 2.5f with a
            // different Guid.
            return Value == item.Value && FormulaId == item.FormulaId;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns any other type into null, so comparing with a string or a
            // CompositeQuantity returns false.
            return Equals(obj as CompositeLength);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode() ^ FormulaId.GetHashCode();
        }

        public override string ToString()
        {
            // string.Format uses the current culture, so the decimal separator in Value can vary
            // between machines.
            return string.Format("{0} {1}", Value, FormulaId);
        }
    }
}
