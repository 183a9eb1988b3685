/*
 * Holds the precision, scale, minimum and maximum range of a data type, together with a link to
 * the chosen selection-list item, stored both as the item and as its nullable Guid. Each property
 * setter compares the new value with the stored one and calls OnPropertyChanged with the
 * property's name only when they differ, so assigning an equal value raises no notification. The
 * DataType setter also writes DataTypeId, so the two stay in step when the item is assigned
 * through it.
 */
using System;

using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Supplies a DataType object for DataType Maintenance
    /// </summary>
    [Serializable]
    public class DataTypeEntity : Infrastructure.Entity.BaseEntity
    {
        private byte _precision;

        private byte _scale;

        private Nullable<System.Guid> _dataTypeId;

        private string _minRange = null;

        private string _maxRange = null;

        /// <summary>
        /// The Associate attribute names _dataTypeId as the field this item goes with. The
        /// constructor sets only _dataTypeId, so this field stays null until DataType is assigned.
        /// </summary>
        [Infrastructure.Entity.Associate("_dataTypeId", true)]
        private ApplicationSelectionListItem _dataType;

        public Nullable<System.Guid> DataTypeId
        {
            get { return this._dataTypeId; }
            set
            {
                if (this._dataTypeId != value)
                {
                    this._dataTypeId = value;
                    this.OnPropertyChanged("DataTypeId");
                }
            }
        }

        /// <summary>
        /// Items are compared by Id, not by reference, so assigning a different instance with the
        /// same Id keeps the old instance and raises nothing.
        /// </summary>
        public ApplicationSelectionListItem DataType
        {
            get { return this._dataType; }
            set
            {
                if (value != null)
                {
                    if (this._dataType == null || this._dataType.Id != value.Id)
                    {
                        this._dataType = value;
                        // Going through the DataTypeId property rather than the field means a
                        // change of id raises its own DataTypeId notification before the DataType
                        // one; for example, switching from an item with id A to one with id B
                        // raises DataTypeId, then DataType.
                        this.DataTypeId = value.Id;
                        this.OnPropertyChanged("DataType");
                    }
                }
                // Set "DataType" to null if the object is being passed is null
                else
                {
                    // Assigning null when no item is held does nothing, so repeated clears raise
                    // no notifications.
                    if (this._dataType != null)
                    {
                        this._dataType = null;
                        this.DataTypeId = null;
                        this.OnPropertyChanged("DataType");
                    }
                }
            }
        }

        public byte Precision
        {
            get { return this._precision; }
            set
            {
                if (this._precision != value)
                {
                    this._precision = value;
                    this.OnPropertyChanged("Precision");
                }
            }
        }

        public byte Scale
        {
            get { return this._scale; }
            set
            {
                if (this._scale != value)
                {
                    this._scale = value;
                    this.OnPropertyChanged("Scale");
                }
            }
        }

        public string MinRange
        {
            get { return this._minRange; }
            set
            {
                // String inequality compares contents, so setting the same text again raises
                // nothing, while null and empty count as different values.
                if (this._minRange != value)
                {
                    this._minRange = value;
                    this.OnPropertyChanged("MinRange");
                }
            }
        }

        public string MaxRange
        {
            get { return this._maxRange; }
            set
            {
                if (this._maxRange != value)
                {
                    this._maxRange = value;
                    this.OnPropertyChanged("MaxRange");
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">
        /// Unique identifier
        /// </param>
        /// <param name="dataTypeId">
        /// Datatype Unique identifier
        /// </param>
        /// <param name="precision">
        /// The precision value
        /// </param>
        /// <param name="scale">
        /// The scale value
        /// </param>
        /// <param name="minRange">Minimum range of the value</param>
        /// <param name="maxRange">Maximum range of the value</param>
        public DataTypeEntity(Guid id, Nullable<System.Guid> dataTypeId, byte precision, byte scale, string minRange, string maxRange) : base(id)
        {
            // Fields are written directly, so construction raises no change notifications.
            this._dataTypeId = dataTypeId;
            this._precision = precision;
            this._scale = scale;
            this._maxRange = maxRange;
            this._minRange = minRange;
        }

        /// <summary>
        /// DataTypeEntity realization
        /// </summary>
        public DataTypeEntity() { }
    }
}
