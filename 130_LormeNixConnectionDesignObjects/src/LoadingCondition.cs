using System;
using LormeNix.Geometry.Utilities;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Wind speed, dead load and live load ranges that a standard connection refers to by ID.
    /// </summary>
    [Serializable]
    public class LoadingCondition : ICloneable, ILoadingCondition, IComparable
    {
        #region Fields

        /// <summary>
        /// A fresh ID for each instance; Copy overwrites it.
        /// </summary>
        Guid _id = Guid.NewGuid();
        string _name;
        string _description;
        float _minWindSpeed;
        float _maxWindSpeed;
        float _minDeadLoad;
        float _maxDeadLoad;
        float _minLiveLoad;
        float _maxLiveLoad;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LoadingCondition()
        {
            _name = string.Empty;
            _description = string.Empty;
            _minWindSpeed = 0;
            _maxWindSpeed = 0;
            _minDeadLoad = 0;
            _maxDeadLoad = 0;
            _minLiveLoad = 0;
            _maxLiveLoad = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadingCondition">loading condition to be copied</param>
        public LoadingCondition(LoadingCondition loadingCondition)
        {
            // This constructor skips the default setup, so a null argument leaves the name and
            // description null and keeps a newly generated ID.
            this.Copy(loadingCondition);
        }

        #endregion

        #region Member Properties

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public float MinWindSpeed
        {
            get { return _minWindSpeed; }
            set { _minWindSpeed = value; }
        }

        public float MaxWindSpeed
        {
            get { return _maxWindSpeed; }
            set { _maxWindSpeed = value; }
        }

        public float MinDeadLoad
        {
            get { return _minDeadLoad; }
            set { _minDeadLoad = value; }
        }

        public float MaxDeadLoad
        {
            get { return _maxDeadLoad; }
            set { _maxDeadLoad = value; }
        }

        public float MinLiveLoad
        {
            get { return _minLiveLoad; }
            set { _minLiveLoad = value; }
        }

        public float MaxLiveLoad
        {
            get { return _maxLiveLoad; }
            set { _maxLiveLoad = value; }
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
            if (obj is LoadingCondition)
            {
                LoadingCondition loadingCondition = obj as LoadingCondition;
                // Floats are compared with Tolerance.IsNearEqual, so values within the tolerance
                // count as equal; the strings are compared exactly.
                equal = (_id == loadingCondition._id) && (_name == loadingCondition._name) && (_description == loadingCondition._description)
                    && (Tolerance.IsNearEqual(_minWindSpeed, loadingCondition._minWindSpeed)) && (Tolerance.IsNearEqual(_maxWindSpeed, loadingCondition._maxWindSpeed))
                    && (Tolerance.IsNearEqual(_minDeadLoad, loadingCondition._minDeadLoad)) && (Tolerance.IsNearEqual(_maxDeadLoad, loadingCondition._maxDeadLoad))
                    && (Tolerance.IsNearEqual(_minLiveLoad, loadingCondition._minLiveLoad)) && (Tolerance.IsNearEqual(_maxLiveLoad, loadingCondition._maxLiveLoad));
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
            // Every pair compares as equal.
            return 0;
        }

        /// <summary>
        /// Get an integer suitable for use as a key in a hash table
        /// </summary>
        /// <returns>the key as an integer</returns>
        public override int GetHashCode()
        {
            // Based on the ID only, which Equals compares exactly, so equal instances share a hash code.
            return _id.GetHashCode();
        }

        /// <summary>
        /// Copies a LoadingCondition to another in this LoadingConditionCollection
        /// </summary>
        /// <param name="from">the LoadingCondition to copy</param>
        public void Copy(LoadingCondition from)
        {
            // Copying from itself is harmless because every field is a value or an immutable
            // string.
            if (from != null)
            {
                _id = from.ID;
                _name = from.Name;
                _description = from.Description;
                _minWindSpeed = from.MinWindSpeed;
                _maxWindSpeed = from.MaxWindSpeed;
                _minDeadLoad = from.MinDeadLoad;
                _maxDeadLoad = from.MaxDeadLoad;
                _minLiveLoad = from.MinLiveLoad;
                _maxLiveLoad = from.MaxLiveLoad;
            }
        }
        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a LoadingCondition copy of this object</returns>
        public object Clone()
        {
            // A MemberwiseClone is a full copy here, since every field is a value type or an
            // immutable string.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
