using System;

namespace LormeNix.Foundation.Utilities.Serialization
{
    /// <summary>
    /// Provides a type mapping for the specified non-migrated assembly to be serialized and deserialized with this assembly.  This allows the assembly
    /// to be renamed and other assemblies can rely on the same serializer/deserializers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = true)]
    public sealed class MigratedFromAttribute : System.Attribute
    {
        private readonly string _oldAssemblyName;
        private readonly string _oldFullName;
        private readonly string _versionIntroduced;

        public MigratedFromAttribute(string oldAssemblyName, string oldFullName, string versionIntroduced)
        {
            // The three arguments are required; empty strings are rejected just like null, each
            // with ArgumentNullException.
            if (string.IsNullOrEmpty(oldAssemblyName))
            {
                throw new System.ArgumentNullException("oldAssemblyName");
            }
            if (string.IsNullOrEmpty(oldFullName))
            {
                throw new System.ArgumentNullException("oldFullName");
            }
            if (string.IsNullOrEmpty(versionIntroduced))
            {
                throw new System.ArgumentNullException("versionIntroduced");
            }
            // OldAssemblyName must be the simple name without version, culture or key, because the
            // binder trims names to the part before the first comma before it looks them up.
            _oldAssemblyName = oldAssemblyName;
            _oldFullName = oldFullName;
            _versionIntroduced = versionIntroduced;
        }

        public string OldAssemblyName
        {
            get { return _oldAssemblyName; }
        }

        public string OldFullName
        {
            get { return _oldFullName; }
        }

        public string Version
        {
            get { return _versionIntroduced; }
        }
    }
}
