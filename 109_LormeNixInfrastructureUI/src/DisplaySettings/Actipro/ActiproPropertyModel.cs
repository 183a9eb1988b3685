/*
 * Adapts an IPropertyDisplaySetting to Actipro's PropertyDescriptorPropertyModel, so the grid
 * reads name, category, description, type, converter and value through the setting. Template,
 * standard-value and sort overrides come from attributes found with GetAttribute, and the base
 * behaviour is used when an attribute is absent. The model tracks its own modified state. The
 * constructor records the starting value and relays the setting's ValueChanged as a "Value"
 * property change, which marks the model modified. ResetValue writes the recorded value back and
 * clears the flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	public class ActiproPropertyModel : PropertyDescriptorPropertyModel, IHasSortOrder
	{
		private readonly IPropertyDisplaySetting _propertyDisplaySetting;

		private bool _isModified;
		private readonly object _originalValue;

		/// <summary>
		/// Subscriptions are handed straight to the display setting's event, so this class stores
		/// no handlers of its own.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs> ValueChanged
		{
			add
			{
				_propertyDisplaySetting.ValueChanged += value;
			}
			remove
			{
				_propertyDisplaySetting.ValueChanged -= value;
			}
		}

		public ActiproPropertyModel(object target, IPropertyDisplaySetting propertyDisplaySetting) : base(target, propertyDisplaySetting as PropertyDescriptor)
		{
			if (propertyDisplaySetting == null) { throw new ArgumentNullException("propertyDisplaySetting"); }

			_propertyDisplaySetting = propertyDisplaySetting;
			// Read through ValueCore, so this is the setting's value for Target at construction
			// time, and ResetValue restores it.
			_originalValue = this.Value;
			_propertyDisplaySetting.ValueChanged += OnValueChanged;
		}

		public virtual bool IsBrowsable { get { return _propertyDisplaySetting.IsBrowsable; } }

		public virtual int CategorySortOrder { get { return _propertyDisplaySetting.CategorySortHint; } }

		public override void ResetValue()
		{
			// use the original value to prevent duplicate updating.
			// don't raise value changed, because the property data model does not expect it, nor do we want it.
			if (!this.IsReadOnly && this.IsModified)
			{
				// Detaching the relay stops the setter's own change notice from reaching
				// OnPropertyChanged, where it would mark the model modified again just before the
				// flag is cleared.
				_propertyDisplaySetting.ValueChanged -= OnValueChanged;
				this.Value = _originalValue;
				_propertyDisplaySetting.ValueChanged += OnValueChanged;
				this.SetIsModified(false);
			}
			// Runs whether or not the restore above happened.
			base.ResetValue();
		}

		protected override bool CanResetValueCore
		{
			get
			{
				// Uses the same condition as the guard in ResetValue, so the grid offers a reset
				// only when ResetValue would actually restore a value.
				return !this.IsReadOnly && this.IsModified;
			}
		}

		protected override string CategoryCore
		{
			get
			{
				// Leading whitespace is removed from the category name that the grid shows.
				return _propertyDisplaySetting.Category.TrimStart();
			}
		}

		protected override System.ComponentModel.TypeConverter ConverterCore
		{
			get
			{
				// A converter from the setting takes priority, and a null one falls back to the
				// descriptor's converter.
				return _propertyDisplaySetting.Converter ?? base.ConverterCore;
			}
		}

		protected override string DescriptionCore
		{
			get
			{
				return _propertyDisplaySetting.Description;
			}
		}

		protected override string DisplayNameCore
		{
			get
			{
				return _propertyDisplaySetting.DisplayName;
			}
		}

		protected override bool IsLimitedToStandardValuesCore
		{
			get
			{
				// Kept in step with StandardValuesCore: the value list is exclusive exactly when
				// that attribute supplies one.
				return (_propertyDisplaySetting.GetAttribute<StandardValuesAttribute>() != null);
			}
		}

		protected override bool IsModifiedCore
		{
			get
			{
				return _isModified;
			}
		}

		protected override bool IsValueReadOnlyCore
		{
			get
			{
				return _propertyDisplaySetting.IsReadOnly;
			}
		}

		protected override System.Windows.DataTemplate NameTemplateCore
		{
			get
			{
				var template = _propertyDisplaySetting.GetAttribute<NameTemplateAttribute>();
				if (template != null)
				{
					return template.DataTemplate;
				}

				return base.NameTemplateCore;
			}
		}

		protected override System.Windows.Controls.DataTemplateSelector NameTemplateSelectorCore
		{
			get
			{
				var template = _propertyDisplaySetting.GetAttribute<NameTemplateSelectorAttribute>();
				if (template != null)
				{
					return template.DataTemplateSelector;
				}

				return base.NameTemplateSelectorCore;
			}
		}

		protected override DataModelSortImportance SortImportanceCore
		{
			get
			{
				var attribute = _propertyDisplaySetting.GetAttribute<DataModelSortImportanceAttributeAttribute>();
				if (attribute != null)
				{
					return attribute.SortImportance;
				}

				return base.SortImportanceCore;
			}
		}

		protected override IEnumerable StandardValuesCore
		{
			get
			{
				var attribute = _propertyDisplaySetting.GetAttribute<StandardValuesAttribute>();
				if (attribute != null)
				{
					return attribute.StandardValues;
				}

				return base.StandardValuesCore;
			}
		}

		protected override object ValueCore
		{
			get
			{
				return _propertyDisplaySetting.GetValue(this.Target);
			}
			set
			{
				_propertyDisplaySetting.SetValue(this.Target, value);
			}
		}

		protected override string NameCore
		{
			get
			{
				return _propertyDisplaySetting.Name;
			}
		}

		protected override System.Windows.DataTemplate ValueTemplateCore
		{
			get
			{
				var template = _propertyDisplaySetting.GetAttribute<ValueTemplateAttribute>();
				if (template != null)
				{
					return template.DataTemplate;
				}

				return base.ValueTemplateCore;
			}
		}

		protected override System.Windows.Controls.DataTemplateSelector ValueTemplateSelectorCore
		{
			get
			{
				var template = _propertyDisplaySetting.GetAttribute<ValueTemplateSelectorAttribute>();
				if (template != null)
				{
					return template.DataTemplateSelector;
				}

				return base.ValueTemplateSelectorCore;
			}
		}

		protected override Type ValueTypeCore
		{
			get
			{
				return _propertyDisplaySetting.PropertyType;
			}
		}

		/// <summary>
		/// The "IsModified" notice that SetIsModified raises comes back through this method, but it
		/// does not match "Value", so it does not recurse.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			//only check for vales changed, unmodification is performed in reset value
			if (e.PropertyName == "Value")
			{
				this.SetIsModified(true);
			}
			base.OnPropertyChanged(e);
		}

		private void OnValueChanged(object sender, PropertyChangedEventArgs args)
		{
			OnPropertyChanged(new PropertyChangedEventArgs("Value"));
		}

		/// <summary>
		/// The notice is raised only on a real transition, so repeated value changes produce one
		/// IsModified notification.
		/// </summary>
		private void SetIsModified(bool isModified)
		{
			if (_isModified != isModified)
			{
				_isModified = isModified;
				this.OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
			}
		}
	}
}
