using System;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// A class for convenient passing of data about cutting schemes.
    /// </summary>
    [Serializable]
    public class CuttingSchemeInfo : IEquatable<CuttingSchemeInfo>, IComparable<CuttingSchemeInfo>
    {
        /// <summary>
        /// Identity is the id and file name together; both are readonly, which keeps the hash
        /// stable.
        /// </summary>
        private readonly Guid _id;
        private readonly string _fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CuttingSchemeInfo"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="fileName">Name of the file.</param>
        public CuttingSchemeInfo(Guid id, string fileName)
        {
            _id = id;
            _fileName = fileName;
        }

        /// <summary>
        /// Gets the cutting scheme ID.
        /// </summary>
        /// <value>The cutting scheme ID.</value>
        public Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the cutting scheme name.
        /// </summary>
        /// <value>The cutting scheme name.</value>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return FileName;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var other = obj as CuttingSchemeInfo;

            // The file name comparison is ordinal and case-sensitive, and two null names count as
            // equal.
            return other != null && _id == other._id && string.Equals(_fileName, other._fileName);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // Hashes on the id only, which stays consistent with Equals because equal objects
            // always share an id.
            return _id.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(CuttingSchemeInfo other)
        {
            return ReferenceEquals(this, other) || (!ReferenceEquals(other, null) && _id == other._id && string.Equals(_fileName, other._fileName));
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance precedes <paramref name="other"/> in the sort order. Zero This instance occurs in the same position in the sort order as <paramref name="other"/>. Greater than zero This instance follows <paramref name="other"/> in the sort order. 
        /// </returns>
        /// <param name="other">An object to compare with this instance.</param>
        public int CompareTo(CuttingSchemeInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                // A null other makes this instance sort last.
                return 1;
            }

            // Ordering uses only the file name, under culture-sensitive comparison, so two schemes
            // with different ids can compare as 0 while not being Equal.
            return string.Compare(_fileName, other._fileName);
        }

        /// <summary>
        /// Represents the empty cutting scheme.
        /// </summary>
        public static readonly CuttingSchemeInfo Empty = new CuttingSchemeInfo(Guid.Empty, "");
    }
}
