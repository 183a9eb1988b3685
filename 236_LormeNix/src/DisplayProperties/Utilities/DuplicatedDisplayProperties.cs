/*
 * Presents the properties of several DisplayPropertiesBase objects as one flat descriptor list
 * under a single group name. Each source descriptor is wrapped in a DuplicatedPropertyDescriptor
 * along with the object it came from. The list is sorted when SortOn is set.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.DisplayProperties.Utilities
{
	internal class DuplicatedDisplayProperties : DisplayPropertiesBase
	{
		/// <summary>
		/// A set, so adding the same object twice keeps it only once.
		/// </summary>
		private readonly HashSet<DisplayPropertiesBase> displayPropertiesToDuplicate;
		private readonly string propertyGroupName;

		public DuplicatedDisplayProperties(string propertyGroupName)
		{
			displayPropertiesToDuplicate = new HashSet<DisplayPropertiesBase>();
			this.propertyGroupName = propertyGroupName;
		}

		public void AddPropertiesToDuplicate(DisplayPropertiesBase props)
		{
			displayPropertiesToDuplicate.Add(props);
		}

		/// <summary>
		/// Merges the other object's sources into this one; the group name is not copied.
		/// </summary>
		public void CopyFrom(DuplicatedDisplayProperties other)
		{
			foreach (DisplayPropertiesBase item in other.displayPropertiesToDuplicate)
			{
				displayPropertiesToDuplicate.Add(item);
			}
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			Attribute[] ListAttributes;
			// The caller's attributes are copied, and a DuplicatedPropertyAttribute carrying this
			// group name is appended as the last filter. With null or empty input, the array holds
			// only that attribute.
			if (attributes != null && attributes.Any())
			{
				ListAttributes = new Attribute[attributes.Length + 1];
				attributes.CopyTo(ListAttributes, 0);
			}
			else
			{
				ListAttributes = new Attribute[1];
			}

			DuplicatedPropertyAttribute attr = new DuplicatedPropertyAttribute(propertyGroupName, string.Empty, string.Empty);
			ListAttributes[ListAttributes.Length - 1] = attr;

			PropertyDescriptorCollection retValue = new PropertyDescriptorCollection(null);

			foreach (DisplayPropertiesBase property in displayPropertiesToDuplicate)
			{
				foreach (PropertyDescriptor item in property.GetProperties(ListAttributes))
				{
					// Every returned descriptor must carry a DuplicatedPropertyAttribute; one
					// without it aborts the whole call.
					var propertyAttribute = item.Attributes[typeof(DuplicatedPropertyAttribute)] as DuplicatedPropertyAttribute;
					if (propertyAttribute != null)
					{
						retValue.Add(new DuplicatedPropertyDescriptor(item, propertyAttribute, property));
					}
					else
					{
						throw new InvalidOperationException("Filtering with DuplicatedProperties failed");
					}
				}
			}
			// Without sorting, the order follows HashSet enumeration, which is not guaranteed to
			// match the order in which sources were added.
			if (SortOn)
			{
				PropertySortContainerCollection propertySortContainerCollection = new PropertySortContainerCollection(retValue);
				retValue = propertySortContainerCollection.SortedProperties;
			}
			return retValue;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return propertyGroupName;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return typeof(DuplicatedDisplayProperties).Name;
			}
		}
	}
}
