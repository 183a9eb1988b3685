using System;
using System.Linq;
using LormeNix.Foundation.Utilities;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Component piece member geometry information
    /// </summary>
    [Serializable]
    public abstract class ComponentPieceGeometry : ICloneable
    {
        private string _plies = string.Empty;
        
        /// <summary>
        ///     Constructs a new instance
        /// </summary>
        protected ComponentPieceGeometry()
        {

        }

        /// <summary>
        /// Gets the piece plies in the component
        /// <para>A negative integer value indicates that the member is turned</para>
        /// <para>For the <see cref="ComponentPieceMemberGeometry"/> class, if number of pieces is negative that piece is turned</para>
        /// <para>For the <see cref="ComponentPiecePlateGeometry"/> class, if number of plates is negative that plate is turned</para>
        /// <para> eg. if there are 2 pieces in a member, Plies convention is 1,2 and if second piece is turned then Plies = "-1,2" and similarly "0,2" is used for a plate</para>
        /// </summary>
        public string Plies
        {
            get
            {
                return _plies;
            }
            set
            {
                // Null is stored as empty, so Plies never returns null and equality never has to
                // handle a null value.
                _plies = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Number of plies
        /// </summary>
        public byte? PlyCount
        {
            get
            {
                // Whitespace-only or empty plies give a null count rather than 1.
                if (!string.IsNullOrWhiteSpace(_plies))
                {
                    // The count is the number of commas plus one, for example "-1,2" gives 2. The
                    // cast to byte wraps once there are more than 255 entries.
                    return (byte)(_plies.Count(c => c == ',') + 1);
                }
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            // A non-geometry or null argument becomes null before it reaches the comparer.
            return _comparer.Equals(this, obj as ComponentPieceGeometry);
        }

        public override int GetHashCode()
        {
            return _comparer.GetHashCode(this, 0);
        }
        
        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone is a shallow copy, so subclass fields that refer to objects are shared
        /// between the copy and the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        private static readonly EqualityBuilder<ComponentPieceGeometry> _comparer =
            new EqualityBuilder<ComponentPieceGeometry>()
                .With(p => p.Plies);

        #endregion
    }
}
