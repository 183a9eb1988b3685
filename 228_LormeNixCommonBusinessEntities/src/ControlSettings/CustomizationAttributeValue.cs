/*
 * Holds one customization setting of a control: the kind of attribute and its value kept as a
 * string. A control keeps a collection of these; IsSameAttribute compares a stored setting with an
 * incoming one, and UpdateAttributeValue copies over just the value.
 */
using System;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Common.BusinessEntities.ControlSettings
{
    [Serializable]
    public class CustomizationAttributeValue : BaseEntity
    {
        /// <summary>
        /// With the parameterless constructor this stays at Height, the enum's first member.
        /// </summary>
        private AttributeType _attribute;
        private string _value;

        #region Constructors
        public CustomizationAttributeValue()
        {

            // Empty rather than null, so two default instances match in IsSameAttribute.
            _value = string.Empty;
            
        }

        public CustomizationAttributeValue(Guid id, AttributeType attribute, string value) : base(id)
        {
          
            _attribute = attribute;
            _value = value;
        }
        #endregion


        #region Properties


        public AttributeType Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }


        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }



        #endregion


        #region Methods

        public bool IsSameAttribute(CustomizationAttributeValue attributeValue)
        {
            // Both the attribute kind and the value must match. String == is ordinal and
            // case-sensitive, so "100" and "100.0" differ. A null argument gives false.
            if (attributeValue != null && _attribute == attributeValue.Attribute && _value == attributeValue.Value)
                return true;

            return false;
        }

        /// <summary>
        /// Only the value is copied; the attribute kind and id stay as they are, so the kind should
        /// be matched first. Expects a non-null argument.
        /// </summary>
        public void UpdateAttributeValue(CustomizationAttributeValue attributeValue)
        {
            
            _value = attributeValue.Value;
            
        }
      
        #endregion

        /// <summary>
        /// Identifies an attribute being persisted in database.
        /// </summary>
        public enum AttributeType
        {
            /// <summary>
            /// Attribute used for controls for height.
            /// </summary>
            Height,

            /// <summary>
            /// Attribute used for controls for width.
            /// </summary>
            Width,

            /// <summary>
            /// Attribute used for controls for left.
            /// </summary>
            Left,

            /// <summary>
            /// Attribute used for controls for top.
            /// </summary>
            Top,

            /// <summary>
            /// Attribute used for controls for enabled.
            /// </summary>
            Enabled,
            /// <summary>
            /// Members take implicit values counting from Height = 0, so Visibility is 5 and
            /// IsChecked is 23; inserting or reordering members renumbers every later one.
            /// </summary>
            Visibility,
            WindowState,
            SortDescription,
            Columns,
            SplitterSettings,
            SelectedTreeIndex,
            CollapsedTreeIndexes,
            TreeViewItemOrganizationId,
            IsMinimized,
            GroupingIndex,
            IsTableView,
            GroupExpansion,
            TotalSummary,
            DXSerializer,
            IsExpanded,
            DXFormatConditions,
            DockSite,
            SelectedMenuItemIndex,
            IsChecked

        }
    }
}
