/*
 * Attribute that ties one enum field to a pair of types: one deriving from PropertyManager and one
 * deriving from JobPackage. The constructor rejects null or unrelated types, so a badly declared
 * field throws as soon as its attribute is read through reflection.
 */
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using System;

namespace LormeNix.Aegis.TransferCenterPlugin
{
    // This class encapsulates the property manager and job package classes
    // to be used with a specified Aegis job submittal type.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class SubmittalTypeAttribute : Attribute
    {
        private readonly Type _propertyManagerType;
        private readonly Type _jobPackageType;

        public SubmittalTypeAttribute(Type propertyManagerType, Type jobPackageType)
        {
            // Null checks come first so the subclass tests below never dereference null.
            _propertyManagerType = propertyManagerType ?? throw new ArgumentNullException(nameof(propertyManagerType));
            _jobPackageType = jobPackageType ?? throw new ArgumentNullException(nameof(jobPackageType));

            // IsSubclassOf returns false for PropertyManager itself, so the abstract base is
            // rejected along with unrelated types.
            if (!_propertyManagerType.IsSubclassOf(typeof(PropertyManager)))
            {
                throw new ArgumentException(string.Format("The type '{0}' does not derive from '{1}'.", _propertyManagerType, nameof(PropertyManager)), nameof(propertyManagerType));
            }

            if (!_jobPackageType.IsSubclassOf(typeof(JobPackage)))
            {
                throw new ArgumentException(string.Format("The type '{0}' does not derive from '{1}'.", _jobPackageType, nameof(JobPackage)), nameof(jobPackageType));
            }
        }

        public Type PropertyManagerType
        {
            get { return _propertyManagerType; }
        }

        public Type JobPackageType
        {
            get { return _jobPackageType; }
        }
    }
}
