using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Represents a collection of load dependent grip values for plates.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public sealed class PlateGripProperties : IPlateGripProperties, ICloneable
    {
        #region Private Static Fields

        /// <summary>
        /// Creates, manages, and caches the <see cref="EqualityBuilder{T}"/> used for the <see cref="PlateGripProperties"/> object.
        /// </summary>
        private static readonly EqualityBuilder<PlateGripProperties> _equalityBuilder =
            (new EqualityBuilder<PlateGripProperties>())
            .With(pgp => pgp._loadGrainStep)
            .With(pgp => pgp._loadGrainInterpolation)
            .With(pgp => pgp._loadPlateStep)
            .With(pgp => pgp._loadPlateInterpolation)
            .With(pgp => pgp._group)
            .With(pgp => pgp._application);

        #endregion // Private Static Fields

        #region Private Fields
        /// <summary>
        /// The value of the field representing the load grain step for plates.
        /// </summary>
        private short _loadGrainStep;

        /// <summary>
        /// The value of the field representing the load grain interpolation for plates.
        /// </summary>
        private short _loadGrainInterpolation;

        /// <summary>
        /// The value of the field representing the load plate step for plates.
        /// </summary>
        private short _loadPlateStep;

        /// <summary>
        /// The value of the field representing the load plate interpolation for plates.
        /// </summary>
        private short _loadPlateInterpolation;

        /// <summary>
        /// The value of the field representing the group numbers for plates.
        /// </summary>
        private short _group;

        /// <summary>
        /// The value of the field representing the application type for plates.
        /// </summary>
        private short _application;

        /// <summary>
        /// The value of the field representing the grip values for plates.
        /// </summary>
        private float[][] _grip = new float[0][];

        #endregion // Private Fields

        #region Constructor
        /// <summary>
        /// Instantiates a new instance of the <see cref="PlateGripProperties"/> class.
        /// </summary>
        public PlateGripProperties() { }        // serialization

        /// <summary>
        /// Instantiates a new instance of the <see cref="PlateGripProperties"/> class as a copy of another instance.
        /// </summary>
        /// <param name="copy">The instance to copy.</param>
        public PlateGripProperties(PlateGripProperties copy)
        {
            // Copying from null is rejected up front rather than failing partway through the field
            // copies.
            if (null == copy)
            {
                throw new ArgumentNullException("copy");
            }

            // Each inner array is copied so the new instance shares no grip rows with the source;
            // editing one never changes the other.
            var temp = new System.Collections.Generic.List<float[]>();

            // A null inner row in the source would throw here, since ToArray is called on every
            // element.
            foreach (var i in copy.Grip)
                temp.Add(i.ToArray());

            this.LoadGrainStep = copy.LoadGrainStep;
            this.LoadGrainInteroplation = copy.LoadGrainInteroplation;
            this.LoadPlateStep = copy.LoadPlateStep;
            this.LoadPlateInterpolation = copy.LoadPlateInterpolation;
            // Assigning through the property keeps the non-null rule: the setter replaces null
            // with an empty array.
            this.Grip = temp.ToArray();
            this.Group = copy.Group;
            this.Application = copy.Application;
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="PlateGripProperties"/> class with the specified values.
        /// </summary>
        /// <param name="loadGrainStep">The load grain step.</param>
        /// <param name="loadGrainInterpolation">The load grain interpolation.</param>
        /// <param name="loadPlateStep">The load plate step.</param>
        /// <param name="loadPlateInterpolation">The load plate interpolation.</param>
        /// <param name="grip">The grip values.</param>
        /// <param name="group">The group number.</param>
        /// <param name="application">The application type.</param>
        public PlateGripProperties(short loadGrainStep, short loadGrainInterpolation, short loadPlateStep, short loadPlateInterpolation, float[][] grip, short group, short application)
        {
            this.LoadGrainStep = loadGrainStep;
            this.LoadGrainInteroplation = loadGrainInterpolation;
            this.LoadPlateStep = loadPlateStep;
            this.LoadPlateInterpolation = loadPlateInterpolation;
            // The caller's array is stored as given, not copied, so later changes to it are
            // visible through this instance.
            this.Grip = grip;
            this.Group = group;
            this.Application = application;
        }

        #endregion // Constructor

        #region Serialization Methods
        /// <summary>
        /// Deserialization writes fields directly and can leave the grip array null; routing null
        /// back through the setter restores the empty-array invariant that Equals and GetHashCode
        /// rely on.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {

            if (this._grip == null)
            {
                this.Grip = null;
            }
        }
        #endregion Serialization
        #region Method Overrides
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var value = obj as PlateGripProperties;
            // The six short fields are compared by the shared equality builder first; the jagged
            // grip array is compared separately because it needs an element-by-element check.
            if (null == value || !_equalityBuilder.Equals(this, value))
            {
                return false;
            }

            // Different row counts mean unequal, and checking this first keeps the loop below from
            // indexing past the end of the other array.
            if (this._grip.Length != value.Grip.Length)
            {
                return false;
            }

            for (var i = 0; i < this._grip.Length; i++)
            {
                // Rows are compared in order and element by element, so the same values in a
                // different order are unequal.
                if (!this._grip[i].SequenceEqual(value.Grip[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The grip values are folded in after the scalar hash so that instances equal under
            // Equals also hash alike.
            var hashCode = _equalityBuilder.GetHashCode(this, 0); 

            foreach (var pair in this._grip)
            {
                foreach (var j in pair)
                {
                    // Multiplies by 33 (shift by 5 plus itself) and XORs each value; unchecked int
                    // arithmetic wraps on overflow rather than throwing.
                    hashCode = ((hashCode << 5) + hashCode) ^ j.GetHashCode();
                }
            }

            return hashCode;
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Cloning uses the copy constructor, so the clone gets its own grip rows.
            return new PlateGripProperties(this);
        }

        #endregion // Method Overrides

        #region IPlateGripValuesAndSpacing Interface Implementation

        /// <summary>
        /// Gets or sets the load grain step.
        /// </summary>
        /// <value>
        /// The load grain step.
        /// </value>
        public short LoadGrainStep
        {
            get { return _loadGrainStep; }
            set { _loadGrainStep = value; }
        }

        /// <summary>
        /// Gets or sets the load grain interpolation.
        /// </summary>
        /// <value>
        /// The load grain interpolation.
        /// </value>
        [XmlElement("LoadGrainInterpolation")]
        public short LoadGrainInteroplation
        {
            // The misspelled property name is kept for callers, while the XML element carries the
            // correct spelling so stored data stays readable.
            get { return _loadGrainInterpolation; }
            set { _loadGrainInterpolation = value; }
        }

        /// <summary>
        /// Gets or sets the load plate step.
        /// </summary>
        /// <value>
        /// The load plate step.
        /// </value>
        public short LoadPlateStep
        {
            get { return _loadPlateStep; }
            set { _loadPlateStep = value; }
        }

        /// <summary>
        /// Gets or sets the load plate interpolation.
        /// </summary>
        /// <value>
        /// The load plate interpolation.
        /// </value>
        public short LoadPlateInterpolation
        {
            get { return _loadPlateInterpolation; }
            set { _loadPlateInterpolation = value; }
        }

        /// <summary>
        /// Gets or sets the grip.  Grip is defined as an array of float arrays.
        /// </summary>
        /// <value>
        /// The jagged array representing the grip values.
        /// </value>
        [XmlArray]
        [XmlArrayItem("Values")]
        public float[][] Grip
        {
            get { return _grip; }
            // Null is stored as an empty array, so Grip is never null after any assignment.
            set { _grip = value ?? new float[0][]; }
        }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public short Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        /// <value>
        /// The application.
        /// </value>
        public short Application
        {
            get { return _application; }
            set { _application = value; }
        }

        #endregion // IPlateGripValuesAndSpacing Interface Implementation               
    }
}
