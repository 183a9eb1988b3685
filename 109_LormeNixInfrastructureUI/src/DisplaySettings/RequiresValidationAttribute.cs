using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Indicates that a type must be validated before the property is edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RequiresValidationAttribute : RequirementAttribute
    {
        /// <summary>
        /// Holds the type of the Validator
        /// </summary>
        private readonly string _validatorTypeName;

        /// <summary>
        /// By default the validator is PropertyValidator of object, which GetValidator accepts only
        /// for object properties.
        /// </summary>
        public RequiresValidationAttribute() : this(typeof(PropertyValidator<object>))
        {
        }

        public RequiresValidationAttribute(Type type)
            : this(type.AssemblyQualifiedName)
        {
        }

        /// <summary>
        /// Needs an assembly-qualified name so that Type.GetType can find the type in other
        /// assemblies.
        /// </summary>
        public RequiresValidationAttribute(string assemblyqualifiedtypeName)
        {
            _validatorTypeName = assemblyqualifiedtypeName;
        }

        public string ValidatorTypeName => _validatorTypeName;
    }
}
