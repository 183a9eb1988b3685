using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// One attribute (column) of a calendar's work order template, as the scheduling screens
    /// (part 183) build a grid column from it: its header, the business property it shows, the kind
    /// of column, the selection list and user defined field it reads its values from, the tracking
    /// point definitions it shows, and whether the template lets it be edited.
    /// </summary>
    public class AttributeNamesData
    {
        public AttributeNamesData(string attributeName, BusinessPropertyMetadata attributeBusinessProperty, DetailColumnDataType dataType,
            Guid selectionListCategoryId, Guid businessPropertyMetadataId, IList<Guid> configureTrackingPointIds, bool isEditable)
        {
            AttributeName = attributeName;
            AttributeBusinessProperty = attributeBusinessProperty;
            DataType = dataType;
            SelectionListCategoryId = selectionListCategoryId;
            BusinessPropertyMetadataId = businessPropertyMetadataId;
            ConfigureTrackingPointIds = configureTrackingPointIds ?? new List<Guid>();
            IsEditable = isEditable;
        }

        /// <summary>The column's header: the template's alias, else the property's (dynamic) name.</summary>
        public string AttributeName { get; }

        public BusinessPropertyMetadata AttributeBusinessProperty { get; }

        public DetailColumnDataType DataType { get; }

        /// <summary>The selection list category of a user defined selection list; Guid.Empty otherwise.</summary>
        public Guid SelectionListCategoryId { get; }

        /// <summary>The user defined field a dynamic property stands for; Guid.Empty for a plain property.</summary>
        public Guid BusinessPropertyMetadataId { get; }

        /// <summary>The tracking point definitions (dynamic ids) the property shows; none for a plain property.</summary>
        public IList<Guid> ConfigureTrackingPointIds { get; }

        public bool IsEditable { get; }
    }
}
