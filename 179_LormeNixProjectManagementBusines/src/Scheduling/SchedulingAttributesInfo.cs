using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    /// <summary>
    /// Class defines the business entity definition for the Metadata Object
    /// and its corresponding property value, shown in the attribute grids.
    /// </summary>
    [Serializable]
    public class SchedulingAttributesInfo : ObservableObject, IConditionalFormattedProperty
    {
        #region Fields:
        /// <summary>
        /// One displayed attribute of a scheduled or schedulable item: a metadata property value,
        /// plus the formatting values that conditional formatting works out for it.
        /// </summary>
        private String _value;
        private String _name;
        private Guid _metaDataPropertyID;
        private Guid _metaDataObjectID;
        private Guid _foreignPropertyID;
        private Guid _foreignObjectID;
        private long _ownerId;
        private BusinessObjectType _ownerType;
        private DataType _dataType;
        private int _conditionalFormattingId;

        /// <summary>
        /// The five formatting values are not serialized and come back null after deserialization,
        /// not UnsetValue. Bindings then get null instead of falling back.
        /// </summary>
        [NonSerialized]
        private object _textColorValue;
        [NonSerialized]
        private object _fontWeightValue;
        [NonSerialized]
        private object _fontStyleValue;
        [NonSerialized]
        private object _backgroundColorValue;
        [NonSerialized]
        private object _textDecorationValue;

        private List<Guid> _configurationID = new List<Guid>();

        #endregion Fields:

        /// <summary>
        /// Initializes a new instance of the SchedulingAttributesInfo class. 
        /// </summary>
        /// <param name="metaDataObjectID">The Id of the Meta Data Object</param>
        /// <param name="metaDataPropertyID">The Id of the Meta Data Object Property</param>
        /// <param name="value"> The value of the properties likeWork Order Is Completed : Yes/No </param>
        /// <param name="ownerId">Owner ID</param>
        /// <param name="ownerType">Owner type </param>
        /// <param name="conditionalFormattingId">Conditional formatting ID</param>
        public SchedulingAttributesInfo(Guid metaDataObjectID, Guid metaDataPropertyID, String value, long ownerId, BusinessObjectType ownerType, int conditionalFormattingId)
        {
            _metaDataObjectID = metaDataObjectID;
            _metaDataPropertyID = metaDataPropertyID;
            _value = value;
            _ownerId = ownerId;
            _ownerType = ownerType;
            _conditionalFormattingId = conditionalFormattingId;

            // Text colour starts as null. The other formatting values start as
            // DependencyProperty.UnsetValue, so WPF bindings fall back to their default style
            // until a conditional rule sets a value.
            _textColorValue = null;
            _fontWeightValue = DependencyProperty.UnsetValue;
            _fontStyleValue = DependencyProperty.UnsetValue;
            _backgroundColorValue = DependencyProperty.UnsetValue;
            _textDecorationValue = DependencyProperty.UnsetValue;
        }

        #region Properties:

        #region General Attributes:

        /// <summary>
        /// Gets or sets the value of the Meta Data Property
        /// </summary>
        public String Value
        {
            get { return _value; }
            set { Set(ref _value, value); }
        }

        /// <summary>
        /// Gets or sets the owner type
        /// </summary>
        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
            set { Set(ref _ownerType, value); }
        }

        public DataType DataType
        {
            get { return _dataType; }
            set { Set(ref _dataType, value); }
        }

        /// <summary>
        /// Gets or sets the owner id
        /// </summary>
        public long OwnerId
        {
            get { return _ownerId; }
            set { Set(ref _ownerId, value); }
        }

        /// <summary>
        /// Gets or sets the value of the Name property.  
        /// This is the name of the Meta Data Property
        /// under this particular MetaDataObject
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// Gets or sets the Id of the property
        /// </summary>
        public Guid MetaDataPropertyID
        {
            get { return _metaDataPropertyID; }
            set { Set(ref _metaDataPropertyID, value); }
        }

        /// <summary>
        /// Gets/Sets the  list of ID for Metadata Configuration associated with the 
        /// object
        /// </summary>
        public List<Guid> ConfigurationID
        {
            get { return _configurationID; }
            // The whole list can be replaced with notification, but Add or Remove on the current
            // list raises nothing.
            set { Set(ref _configurationID, value); }
        }

        /// <summary>
        /// Gets or sets the Id of the MetaData Object for the property
        /// </summary>
        public Guid MetaDataObjectID
        {
            get { return _metaDataObjectID; }
            set { Set(ref _metaDataObjectID, value); }
        }

        /// <summary>
        /// Gets or sets the foreign id of the meta data property
        /// </summary>
        public Guid ForeignPropertyId
        {
            get { return _foreignPropertyID; }
            set { Set(ref _foreignPropertyID, value); }
        }

        /// <summary>
        /// Gets or sets the foregin id of the meta data object
        /// </summary>
        public Guid ForeignObjectId
        {
            get { return _foreignObjectID; }
            set { Set(ref _foreignObjectID, value); }
        }
        #endregion General Attributes:

        #region Conditional Formatting Properties:

        public int ConditionalFormattingId
        {
            get { return _conditionalFormattingId; }
            set { Set(ref _conditionalFormattingId, value); }
        }

        /// <summary>
        /// The formatting setters raise no change notification, so the values must be assigned
        /// before the item is bound or the view must be refreshed.
        /// </summary>
        public object TextDecorationValue
        {
            get { return _textDecorationValue; }
            set { _textDecorationValue = value; }
        }

        public object TextColorValue 
        {
            get { return _textColorValue; }
            set { _textColorValue = value; }
        }

        public object FontWeightValue 
        {
            get { return _fontWeightValue; }
            set { _fontWeightValue = value; }
        }

        public object FontStyleValue 
        {
            get { return _fontStyleValue; }
            set { _fontStyleValue = value; }
        }

        public System.Object BackgroundColorValue 
        {
            get { return _backgroundColorValue; }
            set { _backgroundColorValue = value; }
        }
        #endregion Conditional Formatting Properties:
        #endregion Properties:
   }
}
