/*
 * Describes a configurable constant: its name, category, data type, value range, decimal places
 * and a system default. The default is either a free-text value or a referenced id. Each
 * associated object (category, selection list item, formula) has an id field beside it, and the
 * object setters keep that id in step. One nullable id is shared between formula and
 * selection-list defaults. Which one it holds depends on DataType, so DataType should be set
 * before SystemDefaultId or the constructor's systemDefaultId is read.
 */
using System;
using Common = LormeNix.Common;
using EntityInfo = LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable, Foundation.Utilities.Serialization.PersistentlySerializable]
    public class Constant : EntityInfo.CacheableEntity, Common.BusinessEntities.IDataTypeEntity
    {
        #region  Private member variables

        /// <summary>
        /// Range and default strings start empty rather than null, so a new Constant reads "" for
        /// them until they are assigned.
        /// </summary>
        private string _minRange = string.Empty;
        private string _maxRange = string.Empty;

        private string _name;
        private string _defaultValue = string.Empty;
        private int? _scaleOfDecimal;

        private Common.BusinessEntities.DataType _constantDataType;

        private Guid _constantCategoryId;
        /// <summary>
        /// The attribute pairs this object field with the id field named in its argument; the same
        /// pairing is used for the selection list item and the formula below.
        /// </summary>
        [EntityInfo.AssociateAttribute("_constantCategoryId")]
        private Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem _constantCategory;

        //data type has selection list
        private Guid? _selectionListDefaultId;
        [EntityInfo.AssociateAttribute("_selectionListDefaultId")]
        private Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem _selectionListDefaultItem;

        private Guid? _formulaId;
        [EntityInfo.AssociateAttribute("_formulaId")]
        private Common.BusinessEntities.Formulas.Formula _formula;

        private ObjectType _objectType;
        private string _description;

        #endregion
        #region Public Properties

        public string Name
        {
            get { return _name; }
            set
            {
                SetString(ref _name, value, true, "Name");
            }
        }

        public Guid ConstantCategoryId
        {
            get { return _constantCategoryId; }
            set
            {
                Set(ref _constantCategoryId, value, "ConstantCategoryId");
            }
        }

        public Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem ConstantCategory
        {
            get { return _constantCategory; }
            set
            {
                // Set returns true only when it records a change, so the id is rewritten only
                // then; assigning null stores Guid.Empty, not a null id.
                if (Set(ref _constantCategory, value, "ConstantCategory"))
                {
                    ConstantCategoryId = (value != null) ? value.Id : Guid.Empty;
                }
            }
        }

        public ObjectType ObjectType
        {
            get { return _objectType; }
            set
            {
                Set(ref _objectType, value, "ObjectType");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                Set(ref _description, value, "Description");
            }
        }

        public Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem SelectionListDefaultValue
        {
            get { return _selectionListDefaultItem; }
            set
            {
                // Unlike ConstantCategory, a null item clears the id to null, because this id is
                // nullable.
                if (Set(ref _selectionListDefaultItem, value, "SelectionListDefaultValue"))
                    _selectionListDefaultId = (value != null) ? value.Id : (Guid?)null;
            }
        }

        public Common.BusinessEntities.Formulas.Formula Formula
        {
            get { return _formula; }
            set
            {
                if (Set(ref _formula, value, "Formula"))
                    _formulaId = (value != null) ? value.Id : (Guid?)null;
            }
        }

        public Common.BusinessEntities.DataType DataType
        {
            get { return _constantDataType; }
            set
            {
                Set(ref _constantDataType, value, "DataType");
            }
        }

        public int? DecimalPlaces
        {
            get { return _scaleOfDecimal; }
            set
            {
                // Compared and raised by hand instead of through Set; null and a number count as
                // different, so null to 2 raises DecimalPlaces.
                if (_scaleOfDecimal != value)
                {
                    _scaleOfDecimal = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        public string MinRange
        {
            get { return _minRange; }
            set
            {
                SetString(ref _minRange, value, true, "MinRange");
            }
        }

        public string MaxRange
        {
            get { return _maxRange; }
            set
            {
                SetString(ref _maxRange, value, true, "MaxRange");
            }
        }

        public Guid? SystemDefaultId
        {
            // For a Formula data type this reads _formulaId; for every other data type it reads
            // _selectionListDefaultId. Changing DataType afterwards switches which stored id is
            // returned.
            get { return _constantDataType.Equals(Common.BusinessEntities.DataType.Formula) ? _formulaId : _selectionListDefaultId; }
            set
            {
                // Compares against the id currently chosen by DataType. Example: DataType Formula,
                // setting G stores G in _formulaId and leaves _selectionListDefaultId alone. Only
                // the id changes; the Formula or SelectionListDefaultValue object already held
                // stays as it was.
                if (SystemDefaultId != value)
                {
                    if (_constantDataType.Equals(Common.BusinessEntities.DataType.Formula))
                        _formulaId = value;
                    else
                        _selectionListDefaultId = value;
                    OnPropertyChanged("SystemDefaultId");
                }
            }
        }

        public Guid? SelectionListCategoryId
        {
            // Derived from the selection list default item, so it is null whenever no item object
            // is attached, even if _selectionListDefaultId has a value.
            get { return (_selectionListDefaultItem != null) ? _selectionListDefaultItem.CategoryId : (Guid?)null; }
            // Assigning this property throws NotSupportedException; the value can only change
            // through SelectionListDefaultValue.
            set { throw new NotSupportedException(); }
        }

        public string SystemDefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // The value is trimmed before storing and null becomes "", so "  5 " is kept as
                // "5".
                SetString(ref _defaultValue, (value != null) ? value.Trim() : string.Empty, true, "SystemDefaultValue");
            }
        }

        #endregion

        #region  Constructors

        public Constant()
        {

        }

        /// <summary>
        /// Fields are assigned directly, so no property change notifications are raised while
        /// loading. The int scale always leaves DecimalPlaces non-null.
        /// </summary>
        public Constant(Guid id, string name, Guid constantCategoryId, Common.BusinessEntities.DataType constantDataType,
            string minRange, string maxRange, string defaultValue, int scale, ObjectType objectType, string description,
            Guid? systemDefaultId, SqlBinary timeStamp) : this()
        {
            _id = id;
            _name = name;
            _constantCategoryId = constantCategoryId;
            _constantDataType = constantDataType;
            _minRange = minRange;
            _maxRange = maxRange;
            _defaultValue = defaultValue;
            _scaleOfDecimal = scale;
            _objectType = objectType;
            _description = description;
            // The shared default id goes to the same field SystemDefaultId would read, so that
            // property returns systemDefaultId afterwards.
            if (_constantDataType.Equals(Common.BusinessEntities.DataType.Formula))
                _formulaId = systemDefaultId;
            else
                _selectionListDefaultId = systemDefaultId;
            TimeStamp = timeStamp;
        }

        #endregion
    }
}
