using System;

using LormeNix.DisplayProperties;
using LormeNix.ModelApp.Interfaces;
using System.ComponentModel;
using System.Collections.Generic;

namespace LormeNix.Structure.Integration
{
	/// <summary>
	/// Represents a group of job properties
	/// </summary>
	[Serializable]
	public class JobPropertyGroup : IJobPropertyGroup
	{
		public JobPropertyGroup(string groupName)
		{
			name = groupName;
		}

		public string GroupName
		{
			get { return name; }
			set { name = value; }
		}

		public IList<IJobProperty> Properties
		{
			get { return properties; }
		}

		private string name;
		private IList<IJobProperty> properties = new List<IJobProperty>();
	}

	/// <summary>
	/// This class represents a particular job property like Grid Behavior
	/// </summary>
	[Serializable]
	public class JobProperty : IJobProperty
	{
		/// <summary>
		/// Create a new instance of JobProperty
		/// </summary>
		public JobProperty(PropertyDescriptor propDescriptor)
		{
			Name = propDescriptor.Name;
			// Display name and category are trimmed, so padding used for sorting in property grids
			// does not leak out; a null name or category would throw.
			DisplayName = propDescriptor.DisplayName.Trim();
			Category = propDescriptor.Category.Trim();
			Description = propDescriptor.Description;
			// Display types and DecimalQuantity are reported as float, Quantity as int, and
			// everything else as string.
			if (typeof(DisplayPropertiesTypeBase).IsAssignableFrom(propDescriptor.PropertyType)
				|| propDescriptor.PropertyType == typeof(DecimalQuantity))
			{
				DataType = typeof(float);
			}
			else if (propDescriptor.PropertyType == typeof(Quantity))
			{
				DataType = typeof(int);
			}
			else
			{
				DataType = typeof(string);
			}
		}
		/// <summary>
		/// Internal name for the property
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// UI friendly name
		/// </summary>
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		/// <summary>
		/// The value of the job property
		/// </summary>
		public object Value
		{
			get { return val; }
			set { val = value; }
		}

		/// <summary>
		/// The datatype of the value of the job property.
		/// This tells us how to interpret the VAlue property
		/// </summary>
		public Type DataType
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Description of the job property
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Category in which the property is located.
		/// </summary>
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		private string name;
		private string displayName;
		private object val;
		private Type type;
		private string description;
		private string category;
	}
}
