/*
 * Binds a display setting to a component type and a property type, and supplies the converter and
 * editor that a property grid uses. The converter is chosen once and cached. An explicit
 * TypeConverterAttribute is tried first, then the enum and bool defaults, then the framework
 * converter. The result is wrapped by a validator when RequiresValidationAttribute names one.
 * Editors get a validator through a validating wrapper. Update stores the component in the
 * conditional browsable and read-only attributes, which the base class reads for visibility and
 * editability.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    public abstract class PropertyDisplaySettingBase<TComponent, TProperty>
    : PropertyDisplaySettingBase, IPropertyDisplaySetting<TComponent>
    {
        private readonly PropertyInfo _propertyInfo;

        /// <summary>
        /// Filled lazily by Converter and then reused; because it is protected, a subclass that
        /// presets it bypasses the default selection.
        /// </summary>
        protected TypeConverter _converter;

        /// <summary>
        /// The base constructor runs before the null check, so it receives an empty name when
        /// propertyInfo is null; the check then throws ArgumentNullException.
        /// </summary>
        protected PropertyDisplaySettingBase(PropertyInfo propertyInfo, Attribute[] attributes)
            : base(typeof(TComponent), (propertyInfo != null) ? propertyInfo.Name : string.Empty, attributes)
        {
            if (propertyInfo == null) throw new ArgumentNullException("propertyInfo");

            // TComponent must be the declaring type or derive from it: a property declared on a
            // base class is accepted for a derived TComponent, while one from an unrelated type
            // throws.
            if (typeof(TComponent) != propertyInfo.DeclaringType && !typeof(TComponent).IsSubclassOf(propertyInfo.DeclaringType))
            {
                throw new InvalidOperationException
                    ("Type [" + typeof(TComponent) + "] does not support the property \"" + propertyInfo.Name + "\"");
            }

            _propertyInfo = propertyInfo;
        }

        /// <summary>
        /// Used for settings with no backing PropertyInfo; the field stays null, so the base
        /// CanRead, CanWrite and ShouldSerializeValue report false unless overridden.
        /// </summary>
        protected PropertyDisplaySettingBase(string propertyName, Attribute[] attributes)
            : base(typeof(TComponent), propertyName, attributes)
        {
        }

        #region PropertyDescriptor Overrides

        public override Type ComponentType
        {
            get { return typeof(TComponent); }
        }

        public override Type PropertyType
        {
            get { return typeof(TProperty); }
        }

        public override TypeConverter Converter
        {
            get
            {
                if (_converter == null)
                {
                    _converter = GetConverter();

                    // The validator is built around the chosen converter, so conversion still goes
                    // through it and validation runs on ConvertFrom; a null validator leaves the
                    // plain converter cached.
                    var requiresValidationAttribute = GetAttribute<RequiresValidationAttribute>();
                    if (requiresValidationAttribute != null) 
                    {
                        TypeConverter validatingConverter = GetValidator(requiresValidationAttribute.ValidatorTypeName, _converter);
                        if (validatingConverter != null)
                        {
                            _converter = validatingConverter;
                        }
                    }
                }
                return _converter;
            }
        }

        #endregion

        #region Editor and Property Info

        public override object GetEditor(Type editorBaseType)
        {
            object editor = base.GetEditor(editorBaseType);

            if (editor != null)
            {
                var requiresValidationAttribute = GetAttribute<RequiresValidationAttribute>();
                if (requiresValidationAttribute != null)
                {
                    // An editor already validating for TProperty is reused and any other
                    // UITypeEditor is wrapped; a non-UITypeEditor is returned unchanged, without
                    // validation.
                    var validatingUiTypeEditor = editor as ValidatingUITypeEditor<TProperty>;
                    if (validatingUiTypeEditor == null)
                    {
                        var uiTypeEditor = editor as UITypeEditor;
                        if (uiTypeEditor != null)
                        {
                            validatingUiTypeEditor = new ValidatingUITypeEditorWrapper<TProperty>(uiTypeEditor);
                        }
                        else
                        {
                            return editor;
                        }
                    }
                    // Passing null selects the parameterless validator constructor; the validator
                    // is null if the type name does not resolve to a matching validator.
                    validatingUiTypeEditor.Validator = GetValidator(requiresValidationAttribute.ValidatorTypeName, null);
                    editor = validatingUiTypeEditor;
                }
            }

            return editor;
        }

        protected override PropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
        }

        #endregion

        void IPropertyDisplaySetting<TComponent>.Update(TComponent component)
        {
            OnUpdate(component);
        }

        /// <summary>
        /// The attribute instances belong to this setting, so their conditions are evaluated
        /// against the component stored here until the next Update; call it before reading
        /// IsBrowsable or IsReadOnly.
        /// </summary>
        protected virtual void OnUpdate(TComponent component)
        {
            var browsableIfAttribute = GetAttribute<BrowsableIfAttribute>();
            if (browsableIfAttribute != null)
            {
                browsableIfAttribute.Component = component;
            }

            var readOnlyIfAttribute = GetAttribute<ReadOnlyIfAttribute>();
            if (readOnlyIfAttribute != null)
            {
                readOnlyIfAttribute.Component = component;
            }
        }

        #region Object Creation Utility Methods
        /// <summary>
        /// Returns an instance of <see cref="PropertyValidator{TProperty}"/>
        /// </summary>
        /// <param name="validatorTypeName">Type of the validator.</param>
        /// <param name="typeConverter">Type converter for the property.</param>
        /// <returns></returns>
        protected virtual PropertyValidator<TProperty> GetValidator(string validatorTypeName, TypeConverter typeConverter)
        {
            // Type.GetType gives null for an unresolvable name; the type must be PropertyValidator
            // of TProperty or a subclass, otherwise null is returned and no validation is added.
            var type = Type.GetType(validatorTypeName);
            if (type != null && (type == typeof(PropertyValidator<TProperty>) || type.IsSubclassOf(typeof(PropertyValidator<TProperty>)))) 
                {
                    if (typeConverter != null)
                    {
                        return (PropertyValidator<TProperty>)Activator.CreateInstance(type, typeConverter);
                    }
                    return (PropertyValidator<TProperty>)Activator.CreateInstance(type);
                }
            return null;
        }
        #endregion

        #region Patterns for Default Behavior
        private TypeConverter GetConverter()
        {
            var typeConverterAttribute = GetAttribute<TypeConverterAttribute>();
            if (typeConverterAttribute != null)
            {
                // An unresolvable converter name falls through to the enum, bool and framework
                // defaults below rather than failing.
                Type converterType = Type.GetType(typeConverterAttribute.ConverterTypeName);
                if (converterType != null)
                {
                    return (TypeConverter)Activator.CreateInstance(converterType);
                }
            }

            if (PropertyType.IsEnum)
            {
                return EnumToDisplayTypeConverter.Create(PropertyType);
            }

            if (PropertyType == typeof(bool))
            {
                return new YesNoTypeConverter();
            }

            return TypeDescriptor.GetConverter(PropertyType);
        }
        #endregion
    }
}
