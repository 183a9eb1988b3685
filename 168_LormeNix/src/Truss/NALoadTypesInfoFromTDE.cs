/*
 * Holds a list of load-type entries that can be serialized and cloned, and also implements the
 * persisted-properties interface. Cloning builds a new list and clones each entry, so edits to the
 * copy's entries leave this list's entries untouched.
 */
using LormeNix.DisplayProperties;
using System.Collections.Generic;

namespace LormeNix.Truss
{
    /// <summary>
    /// Serializable list of user defined load types read from TDE.
    /// </summary>
    [System.Serializable]
    public class NALoadTypesInfoFromTDE : List<AdditionalUserLoadTypeInfoNA>, ISettingsPluginProperties, IPersistedProperties, System.ICloneable
    {
        public NALoadTypesInfoFromTDE(IEnumerable<AdditionalUserLoadTypeInfoNA> loadTypes)
        {
            // List.AddRange throws if loadTypes is null.
            this.AddRange(loadTypes);
        }

        public NALoadTypesInfoFromTDE() : base() { }

        object System.ICloneable.Clone()
        {
            NALoadTypesInfoFromTDE ulCloneOfThis = new NALoadTypesInfoFromTDE();
            foreach (AdditionalUserLoadTypeInfoNA additionalUserLoadTypeInfo in this)
            {
                // The "as" cast adds null if an entry's Clone returns another type.
                ulCloneOfThis.Add(additionalUserLoadTypeInfo.Clone() as AdditionalUserLoadTypeInfoNA);
            }
            return ulCloneOfThis;
        }

        PersistedPropertiesFlags IPersistedProperties.SettingFlags
        {
            // The getter returns a fixed value and the setter discards what it is given.
            get => 0;
            set { }
        }

        string IPersistedProperties.SettingName
        {
            // The setter discards any name, so reads always give an empty string.
            get => string.Empty;
            set { }
        }
    }
}
