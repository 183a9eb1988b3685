using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary> 
	/// Defines a model for an individual property metadata. 
	/// It is based on PropertyDescriptor whose abstract methods can be overridden to provide custom 
	/// Implementation for delegate methods.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The base class, <see cref="PropertyDescriptor"/>, should never be directly inherited from (as it is in this case)
	/// unless it is for the purpose of going to a more advanced type like an ICustomTypeDescriptor.
	/// Instead, one needs to inherit from the <see cref="ConfigurablePropertyDisplaySetting{TComponent,TProperty}"/> that offers 
	/// a level of built in type safety and greater capability & the ability to extend.
	/// </para>
	/// </remarks>	
	public class ConfigurablePropertyDisplaySetting<TComponent, TProperty> : PropertyDisplaySettingBase<TComponent, TProperty>,
		IConfigurablePropertyDisplaySetting<TComponent>
	{
		#region Variables

		/// <summary>
		/// Keyed by the attribute's exact runtime type, so each attribute type holds at most one
		/// instance and setting another of the same type replaces it. Subclasses are separate keys.
		/// </summary>
		private Dictionary<Type, Attribute> _modifiedAttributes;
		private Func<TComponent, bool> _browsableCondition;
		private Func<TComponent, String> _dynamicDescription;
		private Func<TComponent, bool> _readOnlyCondition;
		private EventHandler<PropertyValidationEventArgs<TProperty>> _validationAction;
		/// <summary>
		/// Set once ReadOnly(bool) is called while a ReadOnlyIf condition exists. From then on the
		/// fixed value wins and OnUpdate no longer evaluates the condition. Nothing in this class
		/// resets it.
		/// </summary>
		private bool _overrideReadOnlyCondition;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurablePropertyDisplaySetting{TComponent,TProperty}" /> class for a 
		/// property as defined by <paramref name="propertyInfo"/>.
		/// </summary>
		/// <param name="propertyInfo">A PropertyInfo that provides metadata for the creation of PropertyDescriptor.</param>
		internal ConfigurablePropertyDisplaySetting(PropertyInfo propertyInfo)
			: base(propertyInfo, null)
		{
			// The attribute dictionary must exist before any getter or SetAttribute runs, because
			// both dereference it without a null check.
			ResetAttributes();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurablePropertyDisplaySetting{TComponent,TProperty}" /> class for a 
		/// property as defined by <paramref name="propertyName"/>.
		/// </summary>
		/// <param name="propertyName">The name of the property to gather metadata for.</param>
		protected ConfigurablePropertyDisplaySetting(string propertyName)
			: base(propertyName, null)
		{
			ResetAttributes();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating what type of ConfigurablePropertyDisplaySetting this is.
		/// </summary>
		/// <value></value>
		public override PropertyDisplaySettingType DisplaySettingType
		{
			get { return PropertyDisplaySettingType.Configurable; }
		}

		/// <summary>
		/// Gets a value indicating whether this 
		/// <see cref="ConfigurablePropertyDisplaySetting{TComponent,TProperty}"/> is localizable.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this is localizable; otherwise, <c>false</c>.
		/// </value>
		public override bool IsLocalizable
		{
			get
			{
				var a = GetAttribute<LocalizableAttribute>();

				// With no LocalizableAttribute stored, the framework default from
				// LocalizableAttribute.Default is used.
				return a != null ? a.IsLocalizable : LocalizableAttribute.Default.IsLocalizable;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [is design-time only].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [is design-time only]; otherwise, <c>false</c>.
		/// </value>
		public override bool DesignTimeOnly
		{
			get
			{
				var a = GetAttribute<DesignOnlyAttribute>();

				return a != null ? a.IsDesignOnly : DesignOnlyAttribute.Default.IsDesignOnly;
			}
		}

		/// <summary>
		/// Gets a collection of the attributes.
		/// </summary>
		public override AttributeCollection Attributes
		{
			// A new collection is built from a snapshot on every call, so later SetAttribute calls
			// do not change a collection already handed out.
			get { return new AttributeCollection(AttributeArray); }
		}

		/// <summary>
		/// Gets or sets an array of attributes for this property.
		/// </summary>
		/// <value></value>
		protected override Attribute[] AttributeArray
		{
			get
			{
				// Dictionary order is not guaranteed, so callers must not depend on the order of
				// the returned array.
				return _modifiedAttributes.Values.ToArray();
			}
			set
			{
				// Assigning replaces the whole set. Every attribute, including requirement
				// attributes that cannot be overridden, is dropped before the new array is applied
				// through SetAttribute.
				InternalizeAttributes(value);
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Assigns an event handler for the validation of the property.
		/// </summary>
		/// <param name="validationExpression">The validation expression.</param>
		/// <returns></returns>
		public ConfigurablePropertyDisplaySetting<TComponent, TProperty> Validate(EventHandler<PropertyValidationEventArgs<TProperty>> validationExpression)
		{
			// Create dynamic validator, clearing if needed
			SetAttribute(new RequiresValidationAttribute(typeof(PropertyValidator<TProperty>)));

			// Save delegate to be assigned later.
			_validationAction = validationExpression;

			// Only one delegate is kept. A second Validate call replaces the earlier handler
			// rather than adding to it.
			return this;
		}

		/// <summary>
		/// Adds validation for the value that is between <paramref name="min"/> and <paramref name="max"/>.
		/// </summary>
		/// <param name="min">The minimum valid value.</param>
		/// <param name="max">The maximum valid value.</param>
		/// <returns></returns>
		public ConfigurablePropertyDisplaySetting<TComponent, TProperty> Validate(TProperty min, TProperty max)
		{
			// Both bounds are inclusive. For min 0 and max 10, the value 10 passes and 11 throws.
			// TProperty must implement IComparable, or the cast throws InvalidCastException when
			// validation runs.
			Validate((sender, args) =>
				{
					if (((IComparable)min).CompareTo(args.Value) > 0)
					{
						// The message names the property when a descriptor context is present.
						// Otherwise the wording names the value in its place.
						throw new ArgumentOutOfRangeException(args.Context != null && args.Context.PropertyDescriptor != null
							? string.Format(Resource.Validation_Format_PropertyCannotBeLessThan,
								args.Context.PropertyDescriptor.DisplayName, min.ToString())
							: string.Format(Resource.Validation_Format_ValueCannotBeLessThan, args.Value, min.ToString()));
					}
					else if (((IComparable)max).CompareTo(args.Value) < 0)
					{
						throw new ArgumentOutOfRangeException(args.Context != null && args.Context.PropertyDescriptor != null
							? string.Format(Resource.Validation_Format_PropertyCannotBeGreaterThan,
								args.Context.PropertyDescriptor.DisplayName, max.ToString())
							: string.Format(Resource.Validation_Format_ValueCannotBeGreaterThan, args.Value, max.ToString()));
					}
				});

			return this;
		}

		/// <summary>
		/// Adds validation for the value with units and then associates that unit with the property to display to the user.
		/// </summary>
		/// <param name="measurementType">Type of the measurement.</param>
		/// <param name="externalUnitId">The external unit identifier.</param>
		/// <param name="min">The minimum valid value.</param>
		/// <param name="max">The maximum valid value.</param>
		/// <returns></returns>
		public ConfigurablePropertyDisplaySetting<TComponent, TProperty> Units(MeasurementType measurementType, string externalUnitId,
			TProperty min, TProperty max)
		{
			// The unit converter attribute and the external unit attribute are set first, so the
			// property shows in the external unit even when validation never fails.
			Units(measurementType, externalUnitId);

			Validate((sender, args) =>
				{
					// The unit scheme is resolved each time validation runs, not when the setting
					// is configured. A scheme change made afterwards therefore shows up in the
					// message.
					var externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(measurementType, externalUnitId);
					var converter = UnitsAPI.Instance.GetConverter(externalUnit.MeasurementType);

					// The bounds are compared in internal units. Only the value shown in the
					// message is converted to the external unit.
					if (((IComparable)min).CompareTo(args.Value) > 0)
					{
						var formattedMin = converter.ConvertToExternal(min, externalUnit);

						throw new ArgumentOutOfRangeException(args.Context != null && args.Context.PropertyDescriptor != null
							? string.Format(Resource.Validation_Format_PropertyCannotBeLessThan,
								args.Context.PropertyDescriptor.DisplayName, formattedMin)
							: string.Format(Resource.Validation_Format_ValueCannotBeLessThan, converter.ConvertToExternal(args.Value, externalUnit), formattedMin));
					}
					else if (((IComparable)max).CompareTo(args.Value) < 0)
					{
						var formattedMax = converter.ConvertToExternal(max, externalUnit);

						throw new ArgumentOutOfRangeException(args.Context != null && args.Context.PropertyDescriptor != null
							? string.Format(Resource.Validation_Format_PropertyCannotBeGreaterThan,
								args.Context.PropertyDescriptor.DisplayName, formattedMax)
							: string.Format(Resource.Validation_Format_ValueCannotBeGreaterThan, converter.ConvertToExternal(args.Value, externalUnit), formattedMax));
					}
				});

			return this;
		}

		/// <summary>
		/// Gets an attribute of a given type for the property.
		/// </summary>
		/// <param name="attributeType">Type of the attribute to check for.</param>
		/// <returns>
		/// An <see cref="Attribute" /> of the given type if found; otherwise,
		/// null.
		/// </returns>
		public override Attribute GetAttribute(Type attributeType)
		{
			Attribute output;

			// Lookup is by exact type, so asking for a base attribute type does not find a stored
			// derived attribute.
			if (_modifiedAttributes.TryGetValue(attributeType, out output))
			{
				return output;
			}

			return null;
		}

		/// <summary>
		/// Gets the validator base on the validator type name if available.
		/// </summary>
		/// <param name="validatorTypeName">Name of the validator type.</param>
		/// <param name="typeConverter">The type converter.</param>
		/// <returns>
		/// A instance of <see cref="PropertyValidator{T}" /> based on arguments; otherwise, null.
		/// </returns>
		protected override PropertyValidator<TProperty> GetValidator(string validatorTypeName, TypeConverter typeConverter)
		{
			var validator = base.GetValidator(validatorTypeName, typeConverter);

			// The stored delegate is attached only when the base actually returns a validator.
			if (validator != null && _validationAction != null)
			{
				// A handler is added to each validator the base returns. If the base hands back
				// the same instance more than once, the handler runs more than once.
				validator.OnValidation += _validationAction;
			}

			return validator;
		}

		/// <summary>
		/// Called when [update].
		/// </summary>
		/// <param name="component">The component.</param>
		protected override void OnUpdate(TComponent component)
		{
			// Create browsable attribute
			if (_browsableCondition != null)
			{
				var att = new BrowsableAttribute(_browsableCondition(component));

				// Set/create our browsable attribute
				SetAttribute(att);
			}

			// Create readonly attribute
			if (!_overrideReadOnlyCondition && _readOnlyCondition != null)
			{
				var att = new ReadOnlyAttribute(_readOnlyCondition(component));

				// Set/create our readonly attribute
				SetAttribute(att);
			}

			// Create description attributes
			if (_dynamicDescription != null)
			{
				// Create our description attribute
				var att = new DescriptionAttribute(_dynamicDescription(component));

				// Set/create our description attribute
				SetAttribute(att);
			}

			// Update modified attributes
			base.OnUpdate(component);
		}

		private void InternalizeAttributes(Attribute[] attributes)
		{
			// A fresh dictionary is used, so any earlier attributes are discarded and not merged.
			_modifiedAttributes = new Dictionary<Type, Attribute>();

			if (attributes != null)
			{
				foreach (Attribute attribute in attributes)
				{
					SetAttribute(attribute);
				}
			}
		}
		#endregion

		#region IConfigurablePropertyDisplaySetting Interface

		/// <summary>
		/// Sets the attribute with the given attribute.
		/// </summary>
		/// <param name="attribute">The attribute to set.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetAttribute(Attribute attribute)
		{
			// The attribute's runtime type is the dictionary key. A null attribute throws
			// NullReferenceException here.
			Type attributeType = attribute.GetType();

			// First check existing requirement attributes, if modifier is not allowed to modify then simply ignore.
			if (attribute is RequirementAttribute)
			{
				// An existing requirement of the same type that cannot be overridden makes this
				// call a silent no-op. The caller still gets this instance back, so chained calls
				// continue.
				var existingAttribute = (RequirementAttribute)GetAttribute(attributeType);

				if (existingAttribute != null && !existingAttribute.CanOverride)
				{
					return this;
				}
			}

			// If this attribute effects validation or conversion then we need to get rid of the internal collected converter so it can 
			// be recollected in the base when the converter is created.
			if (attribute is TypeConverterAttribute || attribute is RequiresValidationAttribute)
			{
				// Resetting the cached converter makes the base rebuild it, so a new converter or
				// validator takes effect on the next use.
				_converter = null;
			}

			// Replace existing or update 
			_modifiedAttributes[attributeType] = attribute;

			return this;
		}

		/// <summary>
		/// Removes the given attribute for the property.
		/// </summary>
		/// <param name="attributeType">Type of the attribute.</param>
		/// <returns>
		/// 	<c>true</c> if removed, otherwise <c>false</c>.
		/// </returns>
		public bool ClearAttribute(Type attributeType)
		{
			// First check existing requirement attributes, if modifier is not allowed to modify then simply ignore.
			if (attributeType.IsSubclassOf(typeof(RequirementAttribute)))
			{
				var existingAttribute = (RequirementAttribute)GetAttribute(attributeType);

				if (existingAttribute == null)
				{
					// Didn't find the attributeType, so we didn't clear.
					return false;
				}

				// A locked requirement stays in place, but the call reports true so callers treat
				// it as cleared.
				if (!existingAttribute.CanOverride)
				{
					// Attribute was found but it can't be modified, so we consider the clear operation successful.
					return true;
				}
			}

			return _modifiedAttributes.Remove(attributeType);
		}

		/// <summary>
		/// Removes the given attribute for the property.
		/// </summary>
		/// <typeparam name="TAttribute">The type of the attribute.</typeparam>
		/// <returns>
		/// 	<c>true</c> if removed, otherwise <c>false</c>.
		/// </returns>
		public bool ClearAttribute<TAttribute>() where TAttribute : Attribute
		{
			return ClearAttribute(typeof(TAttribute));
		}

		/// <summary>
		/// Removes all of the attributes for the property.
		/// </summary>
		public void ClearAttributes()
		{
			// Only capture the requirement attributes that cannot be overridden.
			var filteredAttributes = _modifiedAttributes.Where(pair => pair.Value is RequirementAttribute).ToList();

			_modifiedAttributes.Clear();

			// Add back in the filtered properties
			foreach (var pair in filteredAttributes)
			{
				if (!((RequirementAttribute)pair.Value).CanOverride)
				{
					_modifiedAttributes.Add(pair.Key, pair.Value);
				}
			}
		}

		/// <summary>
		/// Resets the attributes of this DisplaySetting to its default attributes.
		/// </summary>
		public void ResetAttributes()
		{
			// GetDefaultAttributes is called from the constructors, before derived constructors
			// have run.
			InternalizeAttributes(GetDefaultAttributes());
		}

		/// <summary>
		/// Sets the security requirement based on the given active license level.
		/// </summary>
		/// <param name="featureId">The feature ID.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting RequiresLicense(int featureId)
		{
			return RequiresLicense(featureId, string.Empty);
		}

		/// <summary>
		/// Sets the security requirement based on the given active license level.
		/// </summary>
		/// <param name="featureId">The feature ID.</param>
		/// <param name="appName">Name of the application.  If not provided, the application name will be resolved by calling to the IHostInfo service if available.</param>
		/// <returns></returns>
		/// <remarks>All properties with this feature security requirement will be read-only when the feature does not have an active license unless the security requirement
		/// is overridden (see RequirementAttribute.CanOverride).</remarks>
		public IConfigurablePropertyDisplaySetting RequiresLicense(int featureId, string appName)
		{
			var req = new RequiresAlmedexLicenseAttribute(featureId, appName);
			// Requirements made through these helpers are marked overridable, so a later
			// SetAttribute of the same type replaces them and ClearAttribute or ClearAttributes
			// removes them.
			req.CanOverride = true;
			return this.SetAttribute(req);
		}

		/// <summary>
		/// Sets the security requirement based on the resolved <see cref="Permission" />.
		/// </summary>
		/// <param name="permission">The permission.</param>
		/// <returns></returns>
		/// <remarks>All properties with this feature security requirement will be read-only when the feature does not have an active license unless the security requirement
		/// is overridden (see RequirementAttribute.CanOverride).</remarks>
		public IConfigurablePropertyDisplaySetting RequiresPermission(Enum permission)
		{
			var req = new RequiresSecurityPermissionAttribute(permission);
			req.CanOverride = true;
			return this.SetAttribute(req);			
		}

		/// <summary>
		/// Sets the security product ID requirement.
		/// </summary>
		/// <param name="productId">The product identifier.</param>
		/// <returns></returns>
		/// <remarks>All properties with this product Id security requirement will be read-only when the product Id is not active unless the security requirement
		/// is overridden (see RequirementAttribute.CanOverride).</remarks>
		public IConfigurablePropertyDisplaySetting RequiresProductId(int productId)
		{
			var req = new RequiresProductAttribute(productId);
			req.CanOverride = true;
			return this.SetAttribute(req);
		}

		/// <summary>
		/// Simply converts the underlying value to the external value based on the measurement type and unitId but keeps internal the same.
		/// </summary>
		/// <param name="measurementType">Type of the measurement.</param>
		/// <param name="externalUnitId">External unit id of the measurement</param>
		public IConfigurablePropertyDisplaySetting Units(MeasurementType measurementType, string externalUnitId)
		{
			SetAttribute(new TypeConverterAttribute(typeof(UnitToDisplayTypeConverter)));

			return SetAttribute(new ExternalUnitAttribute(measurementType, externalUnitId));
		}

		/// <summary>
		/// Applies the enum filter attribute that provides filtering ability for enum properties.
		/// </summary>
		/// <param name="filterType">Type of the filter.</param>
		/// <param name="filterValues">The enum values to filter against.</param>
		public IConfigurablePropertyDisplaySetting Filter<TEnum>(EnumToDisplayFilterType filterType, IEnumerable<TEnum> filterValues)
			where TEnum : struct, IComparable, IFormattable, IConvertible
		{

			// On a non-enum property the filter is silently ignored and nothing is stored.
			if (PropertyType.IsEnum)
			{
				SetAttribute(new EnumToDisplayFilterAttribute(filterType, filterValues));
			}

			return this;
		}

		/// <summary>
		/// Marks the <see cref="BrowsableAttribute" /> for a property.
		/// </summary>
		/// <param name="isbrowsable">
		/// 	<c>true</c> if this instance is browsable; otherwise, <c>false</c>.
		/// </param>
		public IConfigurablePropertyDisplaySetting Browsable(bool isbrowsable)
		{
			return SetAttribute(new BrowsableAttribute(isbrowsable));
		}

		/// <summary>
		/// Marks the <see cref="ReadOnlyAttribute" /> for a property.
		/// </summary>
		/// <param name="isReadOnly">
		/// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
		/// </param>
		public IConfigurablePropertyDisplaySetting ReadOnly(bool isReadOnly)
		{
			// The flag is raised only if a condition already exists. If ReadOnlyIf is called after
			// this, the condition still overrides the fixed value on update.
			if (_readOnlyCondition != null)
			{
				_overrideReadOnlyCondition = true;
			}

			return SetAttribute(new ReadOnlyAttribute(isReadOnly));
		}

		/// <summary>
		/// Sets the category attribute for a property.
		/// </summary>
		/// <param name="name">The name of the category.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetCategory(string name)
		{
			return SetAttribute(new CategoryAttribute(name));
		}

		/// <summary>
		/// Sets the category attribute for a property.
		/// </summary>
		/// <param name="name">The name of the category.</param>
		/// <param name="sortHint">The sort hint for the categorized property.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetCategory(string name, short sortHint)
		{
			SetAttribute(new CategoryAttribute(name));

			// Both the category and its sort hint are stored, so replacing only the category later
			// keeps the old hint.
			return SetAttribute(new CategorySortHintAttribute(sortHint));
		}

		/// <summary>
		/// Sets the description attribute for a property.
		/// </summary>
		/// <param name="description">The description of the property.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetDescription(string description)
		{
			return SetAttribute(new DescriptionAttribute(description));
		}

		/// <summary>
		/// Sets the display name attribute for a property.
		/// </summary>
		/// <param name="displayName">Display name of the property.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetDisplayName(string displayName)
		{
			return SetAttribute(new DisplayNameAttribute(displayName));
		}

		/// <summary>
		/// Sets the type converter attribute for a property.
		/// </summary>
		/// <param name="converterType">Type of the converter.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting TypeConverter(Type converterType)
		{
			return SetAttribute(new TypeConverterAttribute(converterType));
		}

		/// <summary>
		/// Sets the editor attribute for a property.
		/// </summary>
		/// <param name="editorType">Type of the editor.</param>
		/// <param name="baseType">Type of the base.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting Editor(Type editorType, Type baseType)
		{
			return SetAttribute(new EditorAttribute(editorType, baseType));
		}

		/// <summary>
		/// Sets the SortOrderAttribute directly from the sortOrder parameter. 
		/// </summary>
		/// <param name="sortOrder">The integer hint specifying sort order.</param>
		/// <returns></returns>
		public IConfigurablePropertyDisplaySetting SetSortOrder(int sortOrder)
		{
			return SetAttribute(new SortOrderAttribute(sortOrder));
		}

		/// <summary>
		/// Sets the description attribute for a property from a callback.
		/// </summary>
		/// <param name="conditionalExpression">The expression that will provide the description of this property.</param>
		/// <remarks>Typically grids will not update in real-time so this may only take place once during initialization, keep in mind that this is has
		/// a once over and forget ability and will not be rechecked after initialization.</remarks>
		public void SetDynamicDescription(Func<TComponent, String> conditionalExpression)
		{
			// The delegate is evaluated only in OnUpdate, against the component being updated.
			// Null turns the dynamic description off and leaves the last stored description in
			// place.
			_dynamicDescription = conditionalExpression;
		}

		/// <summary>
		/// Sets the conditional expression for making the property browsable.
		/// </summary>
		/// <param name="conditionalExpression">The expression that will determine if this property is to be displayed.</param>
		/// <remarks>Typically grids will not update in real-time so this may only take place once during initialization, keep in mind that this is has
		/// a once over and forget ability and will not be rechecked after initialization.</remarks>
		public IConfigurablePropertyDisplaySetting<TComponent> BrowsableIf(Func<TComponent, bool> conditionalExpression)
		{
			// A null condition stops re-evaluation, but the last BrowsableAttribute it produced
			// stays stored.
			_browsableCondition = conditionalExpression;

			return this;
		}

		/// <summary>
		/// Sets the conditional expression for making the property read only.
		/// </summary>
		/// <param name="conditionalExpression">The expression that will determine if this property is to be read only.</param>
		/// <remarks>Typically grids will not update in real-time so this may only take place once during initialization, keep in mind that this is has
		/// a once over and forget ability and will not be rechecked after initialization.</remarks>
		public IConfigurablePropertyDisplaySetting<TComponent> ReadOnlyIf(Func<TComponent, bool> conditionalExpression)
		{
			_readOnlyCondition = conditionalExpression;

			return this;
		}

		#endregion

	}
}
