/*
 * Property attributes that ActiproPropertyModel looks up through its display setting to override
 * the grid's name template, value template, template selectors, sort importance and list of
 * standard values. Each attribute holds a single value that is fixed in its constructor and
 * exposed read-only. Each template or selector attribute can take a ready instance, or a Type that
 * is checked and then instantiated once per attribute through its parameterless constructor.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	/// <summary>
	/// Allows specification of custom name templates for use in the Actipro property engine
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class NameTemplateAttribute : Attribute
	{
		/// <summary>
		/// Set once by either constructor, never null afterwards.
		/// </summary>
		private readonly DataTemplate _dataTemplate;
		public NameTemplateAttribute(Type nameTemplateType)
		{
			if (nameTemplateType == null) { throw new ArgumentNullException("nameTemplateType"); }

			// Accepts DataTemplate itself or any subclass. Anything else fails here, before any
			// instance is created.
			if (!typeof(DataTemplate).IsAssignableFrom(nameTemplateType))
			{
				throw new ArgumentException(string.Format("The submitted type must derive from '{0}'.", typeof(DataTemplate).FullName), "nameTemplateType");
			}

			// Activator.CreateInstance needs a public parameterless constructor and throws if the
			// type has none or is abstract.
			_dataTemplate = (DataTemplate)Activator.CreateInstance(nameTemplateType);
		}

		/// <summary>
		/// Uses the given template instance as is, so every property marked with this attribute
		/// instance shares it.
		/// </summary>
		public NameTemplateAttribute(DataTemplate nameTemplate)
		{
			if (nameTemplate == null) { throw new ArgumentNullException("nameTemplate"); }

			_dataTemplate = nameTemplate;
		}

		public DataTemplate DataTemplate { get { return _dataTemplate; } }
	}

	/// <summary>
	/// Allows specification of custom name templates for use in the Actipro property engine
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class NameTemplateSelectorAttribute : Attribute
	{
		/// <summary>
		/// Set once by either constructor, never null afterwards.
		/// </summary>
		private readonly DataTemplateSelector _dataTemplateSelector;
		public NameTemplateSelectorAttribute(Type nameTemplateSelectorType)
		{
			if (nameTemplateSelectorType == null) { throw new ArgumentNullException("nameTemplateSelectorType"); }

			// The same check as the template attributes, but against DataTemplateSelector.
			if (!typeof(DataTemplateSelector).IsAssignableFrom(nameTemplateSelectorType))
			{
				throw new ArgumentException(string.Format("The submitted type must derive from '{0}'.", typeof(DataTemplateSelector).FullName), "nameTemplateSelectorType");
			}

			// Each attribute instance builds its own selector object.
			_dataTemplateSelector = (DataTemplateSelector)Activator.CreateInstance(nameTemplateSelectorType);
		}

		public NameTemplateSelectorAttribute(DataTemplateSelector nameTemplateSelector)
		{
			if (nameTemplateSelector == null) { throw new ArgumentNullException("nameTemplateSelector"); }

			_dataTemplateSelector = nameTemplateSelector;
		}

		public DataTemplateSelector DataTemplateSelector { get { return _dataTemplateSelector; } }
	}

	/// <summary>
	/// Allows specification of custom sort modes for use in the Actipro property engine
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class DataModelSortImportanceAttributeAttribute : Attribute
	{
		private readonly DataModelSortImportance _sortImportance;

		/// <summary>
		/// Any DataModelSortImportance value, including combined flags, is stored without checking.
		/// </summary>
		public DataModelSortImportanceAttributeAttribute(DataModelSortImportance sortImportance)
		{
			_sortImportance = sortImportance;
		}

		public DataModelSortImportance SortImportance { get { return _sortImportance; } }
		/// <summary>
		/// A static convenience combination of the Category, Name and SubcategoryText flags. The
		/// constructor does not apply it.
		/// </summary>
		public static DataModelSortImportance Default { get { return DataModelSortImportance.Category | DataModelSortImportance.Name | DataModelSortImportance.SubcategoryText; } }
	}

	/// <summary>
	/// Allows specification of custom standard values
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class StandardValuesAttribute : Attribute
	{
		private IEnumerable _standardValues;

		/// <summary>
		/// Initializes a new instance of the StandardValuesAttribute class.
		/// </summary>
		public StandardValuesAttribute(IEnumerable values)
		{
			// The enumerable reference is kept rather than copied, so later changes to the source
			// collection appear in StandardValues.
			if (values == null) { throw new ArgumentNullException("values"); }
			_standardValues = values;
		}

		/// <summary>
		/// ActiproPropertyModel also treats the presence of this attribute as limiting the grid to
		/// these values.
		/// </summary>
		public IEnumerable StandardValues { get { return _standardValues; } }
	}

	/// <summary>
	/// Allows specification of custom value templates for use in the Actipro property engine
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ValueTemplateAttribute : Attribute
	{
		private readonly DataTemplate _dataTemplate;
		public ValueTemplateAttribute(Type valueTemplateType)
		{
			if (valueTemplateType == null) { throw new ArgumentNullException("valueTemplateType"); }

			// Rejects types outside the DataTemplate hierarchy with an ArgumentException that
			// names the required base type.
			if (!typeof(DataTemplate).IsAssignableFrom(valueTemplateType))
			{
				throw new ArgumentException(string.Format("The submitted type must derive from '{0}'.", typeof(DataTemplate).FullName), "valueTemplateType");
			}

			_dataTemplate = (DataTemplate)Activator.CreateInstance(valueTemplateType);
		}

		public ValueTemplateAttribute(DataTemplate valueTemplate)
		{
			if (valueTemplate == null) { throw new ArgumentNullException("valueTemplate"); }

			_dataTemplate = valueTemplate;
		}

		public DataTemplate DataTemplate { get { return _dataTemplate; } }
	}

	/// <summary>
	/// Allows specification of custom value templates for use in the Actipro property engine
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ValueTemplateSelectorAttribute : Attribute
	{
		private readonly DataTemplateSelector _dataTemplateSelector;
		public ValueTemplateSelectorAttribute(Type valueTemplateSelectorType)
		{
			if (valueTemplateSelectorType == null) { throw new ArgumentNullException("valueTemplateSelectorType"); }

			// Rejects types outside the DataTemplateSelector hierarchy before any instance is
			// created.
			if (!typeof(DataTemplateSelector).IsAssignableFrom(valueTemplateSelectorType))
			{
				throw new ArgumentException(string.Format("The submitted type must derive from '{0}'.", typeof(DataTemplateSelector).FullName), "valueTemplateSelectorType");
			}

			_dataTemplateSelector = (DataTemplateSelector)Activator.CreateInstance(valueTemplateSelectorType);
		}

		/// <summary>
		/// Stores the given selector directly, so every property that uses this attribute instance
		/// shares it.
		/// </summary>
		public ValueTemplateSelectorAttribute(DataTemplateSelector valueTemplateSelector)
		{
			if (valueTemplateSelector == null) { throw new ArgumentNullException("valueTemplateSelector"); }

			_dataTemplateSelector = valueTemplateSelector;
		}

		public DataTemplateSelector DataTemplateSelector { get { return _dataTemplateSelector; } }
	}
}
