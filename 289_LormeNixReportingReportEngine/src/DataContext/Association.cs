using System;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
    /// <summary>
    /// An association stores two generic typed references.
    /// The references must be different and only simple
    /// comparisons (reference, data) are supported.
    /// 
    /// Internal use
    /// </summary>
    public class Association<T, U> :  IEquatable<Association<T, U>>
    {
        #region Accessors
        /// <summary>
        /// End 1
        /// </summary>
        public T End1 
        {
            get { return _end1; }
            protected set
            {
                //  Ok when the same
                if (_end1.Equals(value)) return;
                //  If the other end matches then error
                if (_end2.Equals(value))
                    throw new ArgumentException(EngineResourceHelper.GetResourceString("Association_TwoSideEqual"));

                _end1 = value;
            }
        }

        /// <summary>
        /// End 2
        /// </summary>
        public U End2 
        {
            get { return _end2; }
            protected set
            {
                //  Ok when the same
                if (_end2.Equals(value)) return;
                //  If the other end matches then error
                if (_end1.Equals(value))
                    throw new ArgumentException(EngineResourceHelper.GetResourceString("Association_TwoSideEqual"));

                _end2 = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates an Association with two ends
        /// </summary>
        /// <param name="end1">One end of the association</param>
        /// <param name="end2">The other end of the association</param>
        public Association(T end1, U end2)
        {
            // The ends must differ at construction; end1 must not be null, since Equals is called
            // on it.
            if (end1.Equals(end2))
                throw new ArgumentException(EngineResourceHelper.GetResourceString("Association_TwoSideEqual"));
            _end1 = end1;
            _end2 = end2;
        }
        #endregion

        #region IEquatable Overrides
        /// <summary>
        /// Get the hashcode
        /// </summary>
        /// <returns>The XORed values from the ends</returns>
        public override int GetHashCode()
        {
            int h1 = _end1.GetHashCode();
            int h2 = _end2.GetHashCode();
            // XOR makes the hash the same when the ends are swapped, and it is zero when both
            // hashes are equal.
            return h1 ^ h2;
        }

        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns>"End1"->"End2"</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}->{1}", _end1.ToString(), _end2.ToString());
        }

        /// <summary>
        /// Member function
        /// </summary>
        /// <param name="associationX">First association</param>
        /// <param name="associationY">Second association</param>
        /// <returns>True for equals</returns>
        public static bool Equals(Association<T, U> associationX, Association<T, U> associationY)
        {
            // The comparison is by position, so A->B does not equal B->A even though their hashes
            // match.
            if(associationX != null && associationY != null)
                return associationX.End1.Equals(associationY.End1) && associationX.End2.Equals(associationY.End2);
            return (associationX == null && associationY == null);
        }

        /// <summary>
        /// Object equals override
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True for equals</returns>
        public override bool Equals(object obj)
        {
            Association<T, U> association = obj as Association<T, U>;
            return (association == null) ? false : Equals(this, association);
        }

        /// <summary>
        /// Type equals override
        /// </summary>
        /// <param name="other">Association to compare</param>
        /// <returns>True for equals</returns>
        public bool Equals(Association<T, U> other)
        {
            return Equals(this, other);
        }
        #endregion	//	IEquatable<Association<T, U>> Members

        #region Fields
        private T _end1;
        private U _end2;
        #endregion	//	Fields
    }
}
