using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel
{
	/// <summary>
	/// Base of the designer object model; every design item keeps its parent and the ReportLink it
	/// was built from.
	/// </summary>
	[Serializable]
	public class BaseDesignItem : ObservableItem
	{
		/// <summary>
		/// Set once by the constructor; InitialiseRelativeSizes calls through it, so it is expected
		/// to be non-null.
		/// </summary>
		ReportLink _rdlLink;

        /// <summary>
        /// Gets the BaseDesignItem type name.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public virtual string DesignName
		{
			get
			{
				return this.GetType().Name;
			}
		}

        /// <summary>
        /// Gets the RDL link of this BaseDesignItem.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ReportLink Link
		{
			get
			{
				return _rdlLink;
			}
		}

        /// <summary>
        /// Gets the localised name of the type of this BaseDesignItem.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public virtual string ObjectTypeText
        {
            get
            {
                Type t = this.GetType();
				// The resource key is "<TypeName>_TypeText", so a new subclass needs a matching
				// resource entry.
				return ReportingResourceHelper.GetResourceString(string.Format("{0}_TypeText", t.Name));
            }
        }

		/// <summary>
		/// Defaults to the runtime type name, so each subclass gets its own help topic unless it
		/// overrides this.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public virtual string HelpContext
		{
			get
			{
				return this.GetType().Name;
			}
        }

		public BaseDesignItem(BaseDesignItem parent, ReportLink link)
			: base(parent)
		{
			_rdlLink = link;
        }
        /// <summary>
        /// Method to retrieve the available properties from the current design item. Will read the current item and expand the 
        /// child design items while creating a list of all available design properties for this element.
        /// </summary>
        public virtual List<DesignProperty> GetDesignProperties()
		{
            // Properties with an Expandable attribute are routed through ExpandProperty, which may
            // hide them and may inline the properties of a nested design item; all others are
            // listed as they are.
            PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(this);
			List<DesignProperty> retVal = new List<DesignProperty>();
			foreach(PropertyDescriptor property in rawProperties)
			{
				ExpandableAttribute exAttr;
				if (DesignPropertyHelper.TryGetAttribute<ExpandableAttribute>(property, out exAttr))
				{
					this.ExpandProperty(property, retVal, ExpansionType.Design, exAttr);
				}
				else
				{
					retVal.Add(new DesignProperty(property, this));
				}
			}
			return retVal;
		}

		/// <summary>
		/// Only properties marked LivePreview with IsSupported are listed; a property without the
		/// attribute never appears in the live preview list.
		/// </summary>
		public virtual List<DesignProperty> GetLivePreviewProperties()
		{
            PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(this);
			List<DesignProperty> retVal = new List<DesignProperty>();
			foreach(PropertyDescriptor property in rawProperties)
			{
				LivePreviewAttribute lpAttr;
				if (DesignPropertyHelper.TryGetAttribute<LivePreviewAttribute>(property, out lpAttr))
				{
					if (lpAttr.IsSupported)
					{
						ExpandableAttribute exAttr;
						if (DesignPropertyHelper.TryGetAttribute<ExpandableAttribute>(property, out exAttr))
						{
							this.ExpandProperty(property, retVal, ExpansionType.LivePreview, exAttr);
						}
						else
						{
							retVal.Add(new DesignProperty(property, this));
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// The comparison designer API.
		/// </summary>
		/// <returns>The set of comparable properties.</returns>
		public List<DesignProperty> GetComparisonProperties()
		{
			return this.GetComparisonProperties(false);
		}

		/// <summary>
		/// The beingExpanded flag is passed as true when a nested item is expanded, so overrides
		/// can treat nested items differently from the root.
		/// </summary>
		internal virtual List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
            PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(this);
			List<DesignProperty> retVal = new List<DesignProperty>();
			foreach(PropertyDescriptor property in rawProperties)
			{
				ComparableAttribute compAttr;
				// A Comparable attribute takes precedence over an Expandable attribute on the same
				// property.
				if (DesignPropertyHelper.TryGetAttribute<ComparableAttribute>(property, out compAttr))
				{
					this.ExpandProperty(property, retVal, ExpansionType.Comparison, compAttr);
				}
				else
				{
					ExpandableAttribute exAttr;
					if (DesignPropertyHelper.TryGetAttribute<ExpandableAttribute>(property, out exAttr))
					{
						this.ExpandProperty(property, retVal, ExpansionType.Comparison, exAttr);
					}
					else
					{
						retVal.Add(new DesignProperty(property, this));
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Unlike the other lists, properties without a FormatPainter attribute are never included.
		/// </summary>
		internal virtual List<DesignProperty> GetFormatPainterProperties()
		{
			PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(this);
			List<DesignProperty> retVal = new List<DesignProperty>();
			foreach(PropertyDescriptor property in rawProperties)
			{
				FormatPainterAttribute fpAttr;
				if (DesignPropertyHelper.TryGetAttribute<FormatPainterAttribute>(property, out fpAttr))
				{
					this.ExpandProperty(property, retVal, ExpansionType.FormatPainter, fpAttr);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Visibility and expansion are independent: a hidden property can still contribute the
		/// properties of its nested item. Expansion recurses with the same kind of list, and a null
		/// or non-design-item value adds nothing.
		/// </summary>
		void ExpandProperty(PropertyDescriptor property, List<DesignProperty> properties, ExpansionType expansionType, IExpandableAttribute attribute)
		{
			if (attribute.IsVisible)
			{
				properties.Add(new DesignProperty(property, this));
			}
			if (attribute.IsExpandable)
			{
				BaseDesignItem designItem = property.GetValue(this) as BaseDesignItem;
				if (designItem != null)
				{
					switch (expansionType)
					{
						case ExpansionType.Design:
						properties.AddRange(designItem.GetDesignProperties());
						break;
						case ExpansionType.LivePreview:
						properties.AddRange(designItem.GetLivePreviewProperties());
						break;
						case ExpansionType.Comparison:
						properties.AddRange(designItem.GetComparisonProperties(true));
						break;
						case ExpansionType.FormatPainter:
						properties.AddRange(designItem.GetFormatPainterProperties());
						break;
					}
				}
			}
		}

		/// <summary>
		/// Tests whether the specified expression value equals the design value default.
		/// </summary>
		/// <returns>True if the value matches the default, false otherwise.</returns>
		public bool IsDefaultPropertyValue(string propertyName, object property)
		{
			DesignProperty designProperty;
			object defaultValue;
			bool retVal;
			// Returns false when the property is not found among the design properties or has no
			// DefaultValue attribute.
			if (TryGetDesignProperty(propertyName, out designProperty) && designProperty.TryGetDefaultValue(out defaultValue))
			{
				// Expressions and sizes are compared by their source text against a string
				// default; any other value uses Equals, so a null value with a found default
				// throws.
				DesignExpression expression = property as DesignExpression;
				if (expression != null)
				{
					retVal = (expression.Expression == defaultValue as string);
				}
				else
				{
                    DesignRSize rSize = property as DesignRSize;
                    if (rSize != null)
                    {
                        retVal = (rSize.Original == defaultValue as string);
                    }
                    else
                    {
						retVal = property.Equals(defaultValue);
                    }
				}
				return retVal;
			}
			return false;
		}

		private bool TryGetDesignProperty(string propertyName, out DesignProperty designProperty)
		{
			designProperty = null;
			if (!string.IsNullOrWhiteSpace(propertyName))
			{
				// Builds the full design property list on every call, including nested properties;
				// the first property with an ordinal name match wins.
				List<DesignProperty> designProperties = this.GetDesignProperties();
				foreach(DesignProperty item in designProperties)
				{
					if (string.Compare(item.Property.Name, propertyName) == 0)
					{
						designProperty = item;
						break;
					}
				}
			}
			return designProperty != null;
		}

		public virtual List<BaseDesignItem> GetComparisonChildren()
		{
			return new List<BaseDesignItem>();
		}

		/// <summary>
		/// Helper method that returns limitation properties for inputs associated with 
		/// for the specified property. Derived classes should override this method if
		/// limits for a property should be active.
		/// </summary>
		/// <param name="propertyName">The property that provides a limitation to the specified input; i.e. width controls maxWidth.</param>
		/// <param name="minValue">The minimum valid value, 0 for no limit.</param>
		/// <param name="maxValue">The maximum valid value, 0 for no limit.</param>
		/// <param name="incrementValue">The host determined value that the specifed property should be incremented by for every change in value.</param>
		/// <returns>True if a valid propertyName has been specified, false otherwise.</returns>
		internal virtual bool TryGetInputLimits(string propertyName, out double minValue, out double maxValue, out double incrementValue)
		{
			// Zero means no limit for the minimum and maximum values.
			minValue = 0;
			maxValue = 0;
			incrementValue = 0;
			return false;
		}

		/// <summary>
		/// Retrieves a list of valid enum values available for the specified enum expression.
		/// The list returned provides a guarantee that all enum values when converted
		/// to string produce new unique strings.
		/// </summary>
        /// <param name="enumType">The enum type of the expression that the valid values are required for.</param>
        /// <param name="expression">The expression that the valid values are required for.</param>
		/// <param name="validValues">A list of fully unique valid values.</param>
		/// <returns>True if a valid set of values is available, false otherwise.</returns>
        internal virtual bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<Object> validValues)
		{
			validValues = null;
			return false;
		}

		/// <summary>
		/// Recalculates relative sizes on this item using the final RevisedMeasure values.
		/// </summary>
		internal void InitialiseRelativeSizes()
		{
			// Must run after the final measures have been revised, because the relative sizes are
			// derived from them.
			_rdlLink.LayoutFinalPass();
		}
	}
}
