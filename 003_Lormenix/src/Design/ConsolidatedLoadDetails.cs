using System;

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
    /// This class provides a container for various load detail defined at a
    /// particular place in a model.
    /// </summary>
    [Serializable()]
    [XmlRepresentable]
    public sealed class ConsolidatedLoadDetails : IConsolidatedLoadDetails, ISerializable
    {
        #region Serialization Constructor

        /// <summary>
        /// The serialization constructor.
        /// </summary>
        /// <param name="info">The information pertaining to consolidated load details.</param>
        /// <param name="context">The context of the stream.</param>
        private ConsolidatedLoadDetails(
            SerializationInfo info,
            StreamingContext context)
        {
            // Restores the fields written under their current names before the legacy patch below
            // runs.
            SerializationHelper.SetFields(this, info, context);

            // TYPO ALERT : the private fields for _loadStart in previous versions are of the form
            // _loadStart, but the serialized data contains _load...so we need to set the _load 
            // serialized value to the _loadStart private field
            if (SerializationHelper.ContainsName(info, "_load"))
            {
                // Older data stored the start magnitude as "_load" in structure length units; this
                // maps it onto _loadStart and converts it to internal units.
                _loadStart =
                    ((float)info.GetValue("_load", typeof(float))).ConvertToInternal(DeserializeUnitsHelper.LengthUnits_StructureInternal);

                // Converted only inside this branch, since only older data holds the end in those
                // units; converting newer data would apply the scale twice.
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
            // Field names become stream keys, so renaming a private field breaks reading existing
            // data unless it is mapped as above.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region IConsolidatedLoadDetails Members

        /// <summary>
        /// Gets the load type.
        /// </summary>
        public LoadType LoadType
        {
            [XmlElement()]
            get
            {
                return _loadType;
            }
        }

        /// <summary>
        /// Gets the load value.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(ForceMeasurementUnit.Pounds)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float Load(ForceMeasurementUnit loadUnits)
        {
            // Magnitudes are stored internally and converted to the requested force unit; the
            // report asks for pounds.
            return _loadStart.ConvertToExternal(loadUnits);
        }

        /// <summary>
        /// Gets the load end value.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(ForceMeasurementUnit.Pounds)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float LoadEnd(ForceMeasurementUnit loadUnits)
        {
            return _loadEnd.ConvertToExternal(loadUnits);
        }

        /// <summary>
        /// Gets the negative load value.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(ForceMeasurementUnit.Pounds)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float NegativeLoad(ForceMeasurementUnit loadUnits )
        {
            // Stored in internal force units like the positive values and converted the same way.
            return _negativeLoad.ConvertToExternal(loadUnits);
        }

        /// <summary>
        /// Gets the negative load end value.
        /// </summary>
        [XmlElement()]
        [XmlMethodArguments(ForceMeasurementUnit.Pounds)]
        [XmlElementFormatter("{0:0.00} ft")]
        public float NegativeLoadEnd(ForceMeasurementUnit loadUnits)
        {
            return _negativeLoadEnd.ConvertToExternal(loadUnits);
        }

        /// <summary>
        /// Gets the formatting string used to display the value.
        /// </summary>
        public string Formatting
        {
            [XmlElement()]
            get
            {
                return _formatting;
            }
        }

        /// <summary>
        /// Gets bool indicating if add is tapered
        /// </summary>
        public bool IsTapered
        {
            [XmlElement()]
            get
            {
                return _isTapered;
            }
        }

        /// <summary>
        /// Gets the user's load note.
        /// </summary>
        public string UserLoadNote
        {
            [XmlElement()]
            get
            {
                return _userLoadNote;
            }
        }

        /// <summary>
        /// Gets the user's load name.
        /// </summary>
        public string UserLoadName
        {
            [XmlElement]
            get { return _userLoadName; }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Creates a new ConsolidatedLoadDetails.
        /// </summary>
        public static ConsolidatedLoadDetails NewInstance(
            LoadType type,
            float load,
            float loadEnd,
            float negativeLoad,
            float negativeLoadEnd,
            string formatting,
            bool tapered,
            ForceMeasurementUnit loadUnits, 
            string userLoadNote,
            string userLoadName)
        {
            // All four magnitudes are converted with the same force unit, so callers must pass
            // them in one unit system.
            return new ConsolidatedLoadDetails(
                type,
                load.ConvertToInternal(loadUnits),
                loadEnd.ConvertToInternal(loadUnits),
                negativeLoad.ConvertToInternal(loadUnits),
                negativeLoadEnd.ConvertToInternal(loadUnits),
                formatting,
                tapered,
                userLoadNote,
                userLoadName);
        }


        /// <summary>
        /// Constructs a new instance of the ConsolidatedLoadDetails.
        /// </summary>
        private ConsolidatedLoadDetails(
            LoadType type,
            float load,
            float loadEnd,
            float negativeLoad,
            float negativeLoadEnd,
            string formatting,
            bool tapered,
            string userLoadNote,
            string userLoadName)
        {
            _loadType = type;
            // Receives values already converted by NewInstance; this constructor does no
            // conversion of its own.
            _loadStart = load; 
            _loadEnd = loadEnd;
            _negativeLoad = negativeLoad;
            _negativeLoadEnd = negativeLoadEnd;
            _formatting = formatting;
            _isTapered = tapered;
            _userLoadNote = userLoadNote;
            _userLoadName = userLoadName;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets the Load Type.
        /// </summary>
        private readonly LoadType _loadType; 
            
        /// <summary>
        /// Gets the Load Start.
        /// </summary>
        private readonly float _loadStart;

        /// <summary>
        /// The load end.
        /// </summary>
        private readonly float _loadEnd; 

        /// <summary>
        /// The secondary negative load.
        /// </summary>
        private readonly float _negativeLoad;

        /// <summary>
        /// The secondary load end.
        /// </summary>
        private readonly float _negativeLoadEnd;

        /// <summary>
        /// Gets the formatting string to be used for displaying the Load value.
        /// </summary>
        private readonly string _formatting;

        /// <summary>
        /// Determines whether or not the load is tapered.
        /// </summary>
        private readonly bool _isTapered;

        /// <summary>
        /// The entered note associated with the given interaction.  
        /// </summary>
        private readonly string _userLoadNote;

        /// <summary>
        /// The named associated with the given interaction.
        /// </summary>
        private readonly string _userLoadName;

        #endregion
    }
}
