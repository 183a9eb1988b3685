using System;

namespace LormeNix.Reporting.RawDataAccess.Schema
{

    /// <summary>
    /// Struct to uniquely identify a given object by its data type and id.
    /// </summary>
    public struct ExportKey
    {
        /// ////////////////////////////////
        /// STATIC MEMBERS
        /// ////////////////////////////////

        /// <summary>
        /// Gets the empty export key.
        /// </summary>
        public static readonly ExportKey Empty;

        /// ////////////////////////////////
        /// INSTANCE MEMBERS
        /// ////////////////////////////////

        /// <summary>
        /// The side of the id field, for example Objects.ObjectID
        /// </summary>
        private Type _dataType;

        /// <summary>
        /// The unique identifier for the row in question.
        /// </summary>
        private object _id;

        /// <summary>
        /// Gets the Side of the Id field.  This will be the native data type based on
        /// the table used to generate the Export Key.  For example if we based the ExportKey
        /// on Objects.ObjectID then the side would be Int32.
        /// </summary>
        public Type DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// Gets the id of the entity.
        /// </summary>
        public object Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets whether or not this object has been initialized.
        /// </summary>
        public bool IsEmpty
        {
            // The default struct value, and so Empty, has both fields null; the constructor
            // rejects nulls, so only the default value can be empty.
            get { return (_dataType == null) || (_id == null); }
        }

        /// <summary>
        /// Constructor to initialize the type and id of the key.
        /// </summary>
        /// <param name="dataType">The side of the id field.</param>
        /// <param name="id">The value of the id field.</param>
        public ExportKey(Type dataType, object id)
        {
            if (dataType == null)
            {
                // Null arguments are rejected so that a constructed key is never empty.
                throw new ArgumentNullException(nameof(dataType));
            }

            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            _dataType = dataType;
            _id = id;
        }

        /// <summary>
        /// Overriden to calculate the hash code.
        /// </summary>
        /// <returns>Hash code for the object.</returns>
        public override int GetHashCode()
        {
            if (this.IsEmpty)
            {
                // Every empty key hashes to 0, matching Equals, where all empty keys are equal.
                return 0;
            }
            return _dataType.GetHashCode() ^ _id.GetHashCode();
        }

        /// <summary>
        /// Overriden to compare two export keys.
        /// </summary>
        /// <param name="obj">The other export key to compare this instance to.</param>
        /// <returns>Whether or not the two objects are equal.</returns>
        public override bool Equals(object obj)
        {
            if (obj is ExportKey)
            {
                ExportKey other = (ExportKey)obj;

                // Any two empty keys are equal, and an empty key never equals a filled one.
                if (other.IsEmpty)
                {
                    return this.IsEmpty;
                }
                if (this.IsEmpty)
                {
                    return false;
                }

                // Both the type and the id must match, so id 5 as Int32 and id 5 as Int64 are
                // different keys.
                return    object.Equals(_dataType, other._dataType)
                       && object.Equals(_id, other._id);
            }
            return false;
        }

        /// <summary>
        /// Overriden to display information about the object.
        /// </summary>
        /// <returns>String representation of this object.</returns>
        public override string ToString()
        {
            if (IsEmpty)
            {
                return "(Empty Export Key)";
            }
            // For example "Int32 42".
            return $"{_dataType.Name} {_id}";
        }
    }   // end struct ExportKey
}
