/*
 * Wraps an AliasedStrings provider as an IEnumKeyedStringProvider under a non-empty provider id,
 * so it can be registered with GlobalResources.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Infrastructure.Resources.Strings
{
    internal class AliasedStringsFacade : IEnumKeyedStringProvider
    {
        private string _name = null;
        private AliasedStrings _aliasedStrings = null;

        public AliasedStringsFacade(AliasedStrings aliasedStrings, string name)
        {
            if (aliasedStrings == null)
                throw new ArgumentNullException("aliasedStrings can't be null!");
            if (String.IsNullOrEmpty(name))
                throw new ArgumentException("name can't be null or empty!");

            _aliasedStrings = aliasedStrings;
            _name = name;
        }
        #region IResourceItemProvider Members

        public string GetString(Enum key, CultureInfo resourceCulture)
        {
            // A key of another enum type gets null instead of reaching Text's cast, which would
            // throw; resourceCulture is not used, because the provider reads with the culture from
            // its last initialization.
            if (_aliasedStrings.EnumType != key.GetType())
                return null;
            return _aliasedStrings.Text(key);
        }

        public string ProviderId
        {
            get { return _name; }
        }

        public ResourceKeyType ResourceKeyType
        {
            get { return ResourceKeyType.Enumeration; }
        }

        #endregion
    }
}
