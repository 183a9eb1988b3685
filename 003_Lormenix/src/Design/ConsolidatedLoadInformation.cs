using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;

using LormeNix.LoadingDefinitions;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Xml.Attributes;


namespace Lormenix.Design
{
    /// <summary>
    /// DO NOT TOUCH THESE CLASSES WITHOUT A CONSULTATION FIRST.  PLEASE SEE DESIGN 
    /// INTERFACE DEVELOPER.
    /// 
    /// This class provides a container for various load information defined at a
    /// particular place in a model.  It allows consolidating the details together
    /// for users of the Design Interface to ensure they do analyse under the same
    /// combination of load details as design.  
    /// 
    /// Examples might include the deck/attic flooring design information.  It might
    /// be used to denote a specific load case specified by the user or a sloping
    /// girder load.
    /// 
    /// Note that Exceptions are not displayed to a user if they are backend
    /// simulations.  It's best to code defensively.  If we operate with the state
    /// of a class not being lenient, we could run into unintended consequences.
    /// </summary>
    [Serializable()]
    [XmlRepresentable]
    public sealed class ConsolidatedLoadInformation : ISerializable
    {
        #region Serialization Constructor

        /// <summary>
        /// The serialization constructor.
        /// </summary>
        /// <param name="info">The information pertaining to load information details.</param>
        /// <param name="context">The context of the stream.</param>
        private ConsolidatedLoadInformation(
            SerializationInfo info,
            StreamingContext context)
        {
            // All fields named in the stream are restored first, so the legacy handling below only
            // patches what older data stored under different names or units.
            SerializationHelper.SetFields(this, info, context);

            // Older serialized data stores the load start as _loadStart in structure length
            // units, so it is read into _loadStart1 and both lengths are converted to internal units.
            if (SerializationHelper.ContainsName(info, "_loadStart"))
            {
                // Older data wrote the start under "_loadStart" in structure length units; reading
                // it here and converting keeps every stored length in internal units, as
                // NewInstance does.
                _loadStart1 =
                    ((float)info.GetValue("_loadStart", typeof(float))).ConvertToInternal(DeserializeUnitsHelper.LengthUnits_StructureInternal);

                // The end is converted only in this branch, because the older units apply to it
                // only when the legacy name shows the data is old; converting newer data would
                // scale an already internal value a second time.
                _loadEnd = _loadEnd.ConvertToInternal(DeserializeUnitsHelper.LengthUnits_StructureInternal);
            }
        }

        #endregion

        #region Interface Methods - ISerializable

        /// <summary>
        /// Called to fill in the serializing aclass.
        /// </summary>
        /// <param name="info">The Serialization info.</param>
        /// <param name="context">The stream context.</param>
        void ISerializable.GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            // Writes the same field names that SetFields reads back, so renaming a private field
            // changes the stream format unless a legacy branch like the one above maps the old
            // name.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Determines whether or not the instance is the null instance.  
        /// </summary>
        public bool IsNullInstance
        {
            get
            {
                // The sentinel string "NULL" marks the empty instance built by NullInstance; a
                // real load type with that exact text would also report as the null instance. A
                // null _loadType makes this throw.
                return _loadType.Equals("NULL");
            }
        }

        /// <summary>
        /// Gets the load type for the consolidated load.  
        /// </summary>
        public string ConsolidatedLoadType
        {
            [XmlElement]
            get
            {
                return _loadType;
            }
        }

        /// <summary>
        /// Gets the load start for the consolidated load. 
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(LengthMeasurementUnit.Feet)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float ConsolidatedLoadStart(LengthMeasurementUnit lengthUnits)
        {
            // Lengths are held in internal units and converted only on the way out; the XML report
            // asks for feet and formats with two decimals.
            return _loadStart1.ConvertToExternal(lengthUnits);
        }

        /// <summary>
        /// Gets the load end for the consolidated load.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(LengthMeasurementUnit.Feet)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float ConsolidatedLoadEnd(LengthMeasurementUnit lengthUnits)
        {
            return _loadEnd.ConvertToExternal(lengthUnits);
        }

        /// <summary>
        /// Gets the source for this load. 
        /// </summary>
        public string ConsolidatedLoadSource
        {
            [XmlElement]
            get
            {
                return _loadSource;
            }
        }

        /// <summary>
        /// Determines whether or not the load is a line load.  
        /// </summary>
        public bool IsLineLoad
        {
                [XmlElement]
                get { return _isLineLoad; }
        }

        /// <summary>
        /// Gets the value of PSF spacing.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(LengthMeasurementUnit.Feet)]
        [XmlElementFormatter("{0:0.00000} ft")]
        public float PSFSpacing(LengthMeasurementUnit lengthUnits)
        {
            // A negative spacing is returned without unit conversion, so a negative value such as
            // -1 reaches callers unchanged in any unit, while zero and positive values are
            // converted.
            if (_PSFspacing >= 0)
            {
                return _PSFspacing.ConvertToExternal(lengthUnits);
            }

            // Negative spacing passes through as stored.
            return _PSFspacing;                  
        }

        /// <summary>
        /// Gets the status of whether or not PSF was used for the load.
        /// </summary>
        public bool PSFLoads
        {
            [XmlElement]
            get { return _isPSF; }
        }

        /// <summary>
        /// Gets the enumerator of consolidated load details. 
        /// </summary>
        public IEnumerable<IConsolidatedLoadDetails> Loads
        {
            [XmlEnumerableElement(Name = "LoadCaseDetailCollection", ChildName = "LoadCaseDetail")]
            get
            {
                // Returns the list copied at construction, so later changes to the caller's
                // sequence are not seen here.
                return _loads;
            }
        }

        /// <summary>
        /// Gets the load location
        /// </summary>
        public string LoadLocation
        {
            [XmlElement]
            get
            {
                return _loadLocation;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Creates a new ConsolidatedLoadInformation instance.
        /// </summary>
        public static ConsolidatedLoadInformation NewInstance(
            string loadType,
            float loadStart,
            float loadEnd,
            string loadSource,
            bool isLineLoad,
            IEnumerable<IConsolidatedLoadDetails> loads,
            LengthMeasurementUnit lengthUnits,
            bool isPSF,
            float spacing,
            string loadLocation)
        {
            // Converts lengths and any non-negative spacing to internal units once at creation, so the stored
            // values stay unit-free and each getter converts to whatever unit it is asked for.
            return new ConsolidatedLoadInformation(
                loadType,
                loadStart.ConvertToInternal(lengthUnits),
                loadEnd.ConvertToInternal(lengthUnits),
                loadSource,
                isLineLoad,
                loads,
                isPSF,
                spacing >= 0 ? spacing.ConvertToInternal(lengthUnits) : spacing,
                loadLocation);
        }

        /// <summary>
        /// Gets the null instance of the empty/unused ConsolidatedLoadInformation.
        /// </summary>
        public static ConsolidatedLoadInformation NullInstance()
        {
            // Zero lengths, empty strings and an empty list keep the null instance usable by
            // readers that do not check IsNullInstance first.
            return new ConsolidatedLoadInformation(
                "NULL",
                0,
                0,
                String.Empty,
                false,
                new List<IConsolidatedLoadDetails>(),
                false,
                0,
                string.Empty);
        }

        /// <summary>
        /// Constructs a new instance of the ConsolidatedLoadInformation.
        /// </summary>
        private ConsolidatedLoadInformation(
            string loadType,
            float loadStart,
            float loadEnd,
            string loadSource,
            bool isLineLoad,
            IEnumerable<IConsolidatedLoadDetails> loads,
            bool isPSF, 
            float spacing,
            string loadLocation)
        {
            _loadType = loadType;
            _loadStart1 = loadStart;
            _loadEnd = loadEnd;
            _loadSource = loadSource;
            _isLineLoad = isLineLoad;
            // ToList copies the sequence, so a lazy query is evaluated once here and the instance
            // does not share the caller's collection; a null loads argument throws.
            _loads = loads.ToList();
            _isPSF = isPSF;
            _PSFspacing = spacing;
            _loadLocation = loadLocation;
        }

        #endregion

        #region Private Properties

        private readonly bool _isPSF;

        /// <summary>
        /// Held in internal length units when set through NewInstance.
        /// </summary>
        private readonly float _PSFspacing;

        /// <summary>
        /// The load case that is being consolidated.
        /// </summary>
        private readonly string _loadType;

        /// <summary>
        /// The load start.
        /// </summary>
        private readonly float _loadStart1;

        /// <summary>
        /// The load end.
        /// </summary>
        private readonly float _loadEnd;
        
        /// <summary>
        /// The note pertaining to the load.
        /// </summary>
        private readonly string _loadSource;

        /// <summary>
        /// Determines whether or not the associated load was a line load.
        /// </summary>
        private readonly bool _isLineLoad;

        /// <summary>
        /// The load details of this consolidated load.
        /// </summary>
        private readonly List<IConsolidatedLoadDetails> _loads;

        /// <summary>
        /// The location of the load
        /// </summary>
        private readonly string _loadLocation;

        #endregion
    }
}
