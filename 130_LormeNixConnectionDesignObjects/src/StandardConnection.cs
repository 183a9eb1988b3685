using System;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Defines a ConnectionType 
    /// </summary>
    [Serializable]
    public class StandardConnection : IStandardConnection, ISerializable, IComparable
    {
        #region Fields

        /// <summary>
        /// The first default-constructor line runs after this one, so the ID is still kept.
        /// </summary>
        Guid _id = Guid.NewGuid();
        Guid _loadingConditionID;
        string _connectionName;
        List<Guid> _preferredConnectors;
        ConnectionType _connectionType;
        float _supportedSpanMin;
        float _supportedSpanMax;
        float _supportedHeightMin;
        float _supportedHeightMax;
        Guid _supportingConstructID;
        Guid _supportedConstructID;
        bool _useSupportedSpan;
        bool _useSupportedHeight;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public StandardConnection()
        {
            _loadingConditionID = Guid.Empty;
            _connectionName = string.Empty;
            // PreferredConnectors starts as null, not empty, so callers must check for null before
            // reading it.
            _preferredConnectors = null;
            _connectionType = ConnectionType.None;
            _supportedSpanMin = 0;
            _supportedSpanMax = 0;
            _supportedHeightMin = 0;
            _supportedHeightMax = 0;
            _supportingConstructID = Guid.Empty;
            _supportedConstructID = Guid.Empty;
            // By default span limits apply and height limits do not.
            _useSupportedSpan = true;
            _useSupportedHeight = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="copyStandardConnection">standard connection to copy from</param>
        public StandardConnection(StandardConnection copyStandardConnection)
        {
            // Without this() the defaults are skipped, so a null argument leaves UseSupportedSpan
            // false and the name null.
            this.Copy(copyStandardConnection);
        }

        /// <summary>
        /// Constructor, used when deserializing from binary so that obsolete variables are not set.
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected StandardConnection(SerializationInfo info, StreamingContext context)
            : this()
        {
            try
            {
                // Any failure while filling fields is swallowed, so the object keeps the defaults
                // from this() for every field not read.
                SerializationHelper.SetFields(this, info, context);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Populate with data from the serialization info
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Member Properties

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid LoadingConditionID
        {
            get { return _loadingConditionID; }
            set { _loadingConditionID = value; }
        }

        public string ConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        public List<Guid> PreferredConnectors
        {
            get { return _preferredConnectors; }
            set { _preferredConnectors = value; }
        }

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        public float SupportedSpanMin
        {
            get { return _supportedSpanMin; }
            set { _supportedSpanMin = value; }
        }

        public float SupportedSpanMax
        {
            get { return _supportedSpanMax; }
            set { _supportedSpanMax = value; }
        }

        public float SupportedHeightMin
        {
            get { return _supportedHeightMin; }
            set { _supportedHeightMin = value; }
        }

        public float SupportedHeightMax
        {
            get { return _supportedHeightMax; }
            set { _supportedHeightMax = value; }
        }

        public Guid SupportingConstructID
        {
            get { return _supportingConstructID; }
            set { _supportingConstructID = value; }
        }

        public Guid SupportedConstructID
        {
            get { return _supportedConstructID; }
            set { _supportedConstructID = value; }
        }

        public bool UseSupportedSpan
        {
            get { return _useSupportedSpan; }
            set { _useSupportedSpan = value; }
        }

        public bool UseSupportedHeight
        {
            get { return _useSupportedHeight; }
            set { _useSupportedHeight = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determine of two objects of this type are equal
        /// </summary>
        /// <param name="obj">the other object of this type</param>
        /// <returns>a boolean indicating whether obj equals this instance</returns>
        public override bool Equals(object obj)
        {
            bool equal = false;
            if (obj is StandardConnection)
            {
                StandardConnection standardConnection = obj as StandardConnection;
                equal = (_id == standardConnection._id) && (_loadingConditionID == standardConnection._loadingConditionID) &&
                        (_connectionName == standardConnection._connectionName) && (_connectionType == standardConnection._connectionType) &&
                        (_supportingConstructID == standardConnection._supportingConstructID) &&
                        (_supportedConstructID == standardConnection._supportedConstructID) &&
                        (_useSupportedSpan == standardConnection._useSupportedSpan) &&
                        (_useSupportedHeight == standardConnection._useSupportedHeight) &&
                        (Tolerance.IsNearEqual(_supportedSpanMin, standardConnection._supportedSpanMin)) &&
                        (Tolerance.IsNearEqual(_supportedSpanMax, standardConnection._supportedSpanMax)) &&
                        (Tolerance.IsNearEqual(_supportedHeightMin, standardConnection._supportedHeightMin)) &&
                        (Tolerance.IsNearEqual(_supportedHeightMax, standardConnection._supportedHeightMax));
                if (equal)
                {
                    // Preferred connectors are compared in order, since order may carry
                    // preference; two null lists count as equal.
                    if ((_preferredConnectors != null) && (standardConnection._preferredConnectors != null))
                    {
                        if (_preferredConnectors.Count != standardConnection._preferredConnectors.Count)
                        {
                            equal = false;
                        }
                        else
                        {
                            for (int i = 0; i < _preferredConnectors.Count; i++)
                            {
                                if (_preferredConnectors[i] != standardConnection._preferredConnectors[i])
                                {
                                    equal = false;
                                    break;
                                }
                            }
                        }
                    }
                    else if ((_preferredConnectors == null && standardConnection._preferredConnectors != null) ||
                             (_preferredConnectors != null && standardConnection._preferredConnectors == null))
                    {
                        equal = false;
                    }
                }
            }
            return equal;
        }


        /// <summary>
        /// Compare to objects of this type
        /// </summary>
        /// <param name="obj">the other object of this type</param>
        /// <returns>negative 1 if this instance is less than obj, 
        /// zero if this instance is equal to obj, and 1 if this instance is greater than obj.</returns>
        public int CompareTo(object obj)
        {
            // Every instance compares as equal to every other.
            return 0;
        }

        /// <summary>
        /// Get an integer suitable for use as a key in a hash table
        /// </summary>
        /// <returns>the key as an integer</returns>
        public override int GetHashCode()
        {
            // Based on the ID, which Equals requires to match.
            return _id.GetHashCode();
        }

        /// <summary>
        /// Copies a StandardConnection to another in this StandardConnectionCollection
        /// </summary>
        /// <param name="from">the StandardConnection to copy</param>
        public void Copy(StandardConnection from)
        {
            if (from != null && this != from)
            {
                _id = from.ID;
                _connectionName = from.ConnectionName;
                _connectionType = from.ConnectionType;
                _supportedSpanMin = from.SupportedSpanMin;
                _supportedSpanMax = from.SupportedSpanMax;
                _supportedHeightMin = from.SupportedHeightMin;
                _supportedHeightMax = from.SupportedHeightMax;
                _supportingConstructID = from.SupportingConstructID;
                _supportedConstructID = from.SupportedConstructID;
                _loadingConditionID = from.LoadingConditionID;
                _useSupportedSpan = from.UseSupportedSpan;
                _useSupportedHeight = from.UseSupportedHeight;
                _preferredConnectors = null;
                if (from.PreferredConnectors != null)
                {
                    // A new list is made, so the two connections never share the connector list.
                    _preferredConnectors = new List<Guid>(from.PreferredConnectors);
                }
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a StandardConnection copy of this object</returns>
        public object Clone()
        {
            // The clone gets its own PreferredConnectors list, as Copy does.
            StandardConnection clone = (StandardConnection)this.MemberwiseClone();
            if (_preferredConnectors != null)
            {
                clone._preferredConnectors = new List<Guid>(_preferredConnectors);
            }
            return clone;
        }
        #endregion
    }
}
