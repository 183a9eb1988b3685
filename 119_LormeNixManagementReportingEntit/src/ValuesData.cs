using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Reporting.Entities
{
    public class ValuesData : IdData
    {
        #region Fields

        private readonly string _name;
        /// <summary>
        /// Starts empty, but the constructor overwrites it with the argument as given, so a null
        /// argument leaves it null.
        /// </summary>
        private string _minRange = String.Empty;
        private string _maxRange = String.Empty;
        private readonly int? _scaleOfDecimal;
        private readonly DataType _dataType;
        private readonly string _category;
        private readonly string _selectionListName;
        private readonly ObjectType _objectType;
        private readonly string _description;
        /// <summary>
        /// Writable, unlike the system default, so a per-facility value can be applied after
        /// construction.
        /// </summary>
        private string _facilityDefault;
        private readonly string _systemDefault;
        private bool _useSystemDefault;
        private Guid _facilityId;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Word by which data is exposed in the List and on various UI elements.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Documents the minimum range of a value for validation purposes.
        /// </summary>
        public string MinRange
        {
            get { return _minRange; }
        }

        /// <summary>
        /// Documents the maximum range of a value for validation purposes.
        /// </summary>
        public string MaxRange
        {
            get { return _maxRange; }
        }

        /// <summary>
        /// For numeric values and amounts only this property documents a maximum allowable scale of decimal for entry of the value into the database.
        /// </summary>
        public int? ScaleOfDecimal
        {
            get { return _scaleOfDecimal; }
        }

        /// <summary>
        /// DataType is enumerated and identifies  the format in which the value is being stored.
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// Describes the Object that the Value influences and its subsequent translation into the financial matrix.
        /// </summary>
        public string Category
        {
            get { return _category; }
        }

        /// <summary>
        /// The name of the discrete collection of values that a SelectionList data entry appears in within the system.
        /// </summary>
        public string SelectionListName
        {
            get { return _selectionListName; }
        }

        /// <summary>
        /// Enumerated mapping to the object in the system configuration to which the Value is assigned.
        /// </summary>
        public ObjectType ObjectType
        {
            get { return _objectType; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string FacilityDefault
        {
            get { return _facilityDefault; }
            set { _facilityDefault = value; }
        }

        /// <summary>
        /// Fixed at construction. UseSystemDefault shows which of the two defaults applies; this
        /// class does not pick one itself.
        /// </summary>
        public string SystemDefault
        {
            get { return _systemDefault; }
        }

        /// <summary>
        /// A flag only. FacilityDefault keeps its own value whether this is true or false.
        /// </summary>
        public bool UseSystemDefault
        {
            get { return _useSystemDefault; }
            set { _useSystemDefault = value; }
        }

        /// <summary>
        /// Guid.Empty is stored as passed; the class does not check it.
        /// </summary>
        public Guid FacilityId
        {
            get { return _facilityId; }
            set { _facilityId = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor that receives the attributes of a value as arguments 
        /// and assigns them to private attributes. 
        /// </summary>
        public ValuesData(Guid valueId, string name, string minRange, string maxRange, int? scaleOfDecimal, DataType dataType, string category, string selectionListName, ObjectType objectType, string description, string facilityDefault, string systemDefault, bool useSystemDefault, Guid facilityId)
            : base(valueId)
        {
            _name = name;
            _minRange = minRange;
            _maxRange = maxRange;
            _scaleOfDecimal = scaleOfDecimal;
            _dataType = dataType;
            _category = category;
            _selectionListName = selectionListName;
            _objectType = objectType;
            _description = description;
            _facilityDefault = facilityDefault;
            _systemDefault = systemDefault;
            _useSystemDefault = useSystemDefault;
            _facilityId = facilityId;
        }

        #endregion
    }
}
