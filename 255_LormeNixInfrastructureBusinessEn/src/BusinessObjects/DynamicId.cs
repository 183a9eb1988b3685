using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.BusinessEntities.BusinessObjects
{
    /// <summary>
    /// Serializes version of array of guids
    /// </summary>
    [Serializable]
    public sealed class DynamicId: IEquatable<DynamicId>, ICloneable
    {
        #region Fields

        /// <summary>
        /// A set, so duplicate guids passed in collapse to one entry.
        /// </summary>
        private readonly HashSet<Guid> _ids = new HashSet<Guid>();

        #endregion

        #region Constructors

        public DynamicId(IEnumerable<Guid> ids)
        {
            if (ids == null)
            {
                throw new ArgumentNullException("ids");
            }

            // The ids are sorted before insertion, so that ToString and the SequenceEqual in
            // Equals see the same order for the same set, whatever order the input had.
            foreach (var id in ids.OrderBy(id => id))
            {
                _ids.Add(id);
            }
        }

        public DynamicId(params Guid[] ids): this((IEnumerable<Guid>)ids)
        {}

        #endregion

        #region Methods

        /// <summary>
        /// Parse DynamicId from serialized object
        /// </summary>
        /// <param name="text">Serialized dynamic id</param>
        /// <returns>Parsed dynamic id</returns>
        public static DynamicId Parse(string text)
        {
            // Null, empty or comma-only text yields null rather than an empty DynamicId. A part
            // that is not a valid guid makes the Guid constructor throw.
            if (!string.IsNullOrEmpty(text))
            {
                var parts = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                {
                    var ids = parts.Select(part => new Guid(part));
                    return new DynamicId(ids);
                }
            }
            return null;
        }

        public bool IsMatch(Guid id)
        {
            return _ids.Contains(id);
        }

        /// <summary>
        /// Converts DynamicId back to array of guids
        /// </summary>
        /// <returns>Guids which composse DynamicId</returns>
        public IEnumerable<Guid> Unwrap()
        {
            // Returns a copy, so callers cannot change the internal set.
            return _ids.ToArray();
        }

        /// <summary>
        /// Converts DynamicId into serialized type
        /// </summary>
        /// <returns>Serialized DynamicId</returns>
        public override string ToString()
        {
            return string.Join(",", _ids.Select(id => id.ToString()));
        }

        /// <summary>
        /// Implements how two objects are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if objects are equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DynamicId);
        }

        /// <summary>
        /// Gets hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = 0;
            foreach (var id in _ids)
            {
                // The hash depends on enumeration order, which the sorted insertion keeps stable
                // for equal sets.
                hashCode += (hashCode << 5) + hashCode ^ id.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Compares two dynamic ids
        /// </summary>
        /// <param name="other">Dynamic id to compare with</param>
        public bool Equals(DynamicId other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares in order, which works only because both sets were filled in sorted order.
            return _ids.SequenceEqual(other._ids);
        }

        /// <summary>
        /// Makes a copy of DynamicId
        /// </summary>
        /// <returns>A copy of DynamicId</returns>
        public object Clone()
        {
            return new DynamicId(_ids);
        }
        #endregion
    }
}
