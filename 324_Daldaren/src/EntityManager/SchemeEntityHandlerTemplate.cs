using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.DisplayProperties;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Settings;
using LormeNix.TrussDesignEngine;
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.LicenseSecurityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using PropertiesComparer = LormeNix.Utilities.GeneralPropertiesComparer;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Delegate for functions which enumerate a given display settings object into a collection of its children.
    /// Used for function injection into <see cref="SchemeComparisonCache&lt;T&gt;"/>
    /// </summary>
    /// <typeparam name="T">Type of display settings being accessed.</typeparam>
    /// <returns>The display settings objects casted as a base display settings type.</returns>
    /// <param name="displaySettings">Display settings object to enumerate.</param>
    public delegate IEnumerable<DisplayPropertiesBase> SchemeComparisonCustomEnumerate<T>(T displaySettings);

    /// <summary>
    /// Delegate for functions which determine whether there is a key name for a display settings object
    /// to be grouped by for comparison purposes.  Used for function injection into <see cref="SchemeComparisonCache&lt;T&gt;"/>.
    /// </summary>
    /// <returns>The key name the display settings object is grouped by, null if no key name grouping is needed.</returns>
    /// <param name="displaySettings">Display settings object to group.</param>
    public delegate string SchemeComparisonCustomGroupBy(DisplayPropertiesBase displaySettings);

    /// <summary>
    /// Caches schemes for a given display settings type to speed up processing of determining if there are
    /// matches between the current settings on a job and the scheme settings for a facility.
    /// </summary>
    /// <typeparam name="T">The type of display settings being cached and processed.</typeparam>
    public class SchemeComparisonCache<T> where T : DisplayPropertiesBase, IModelInstantiatedSettings
    {
        // The type of display settings T being cached
        private Type schemeType;

        // Job data comes from here
        private IJobPortalEx jobPortal;

        // Optional function that breaks down a complex display settings object of type T into an
        // enumerated collection of child display setting objects (the function will cast the collection members as DisplayPropertiesBase).
        // This is usually a list of the children inside a View or View Group.
        // Default is self-contained, the settings object of type T is scanned individually for a match rather than self and all children.
        private SchemeComparisonCustomEnumerate<T> schemeComparisonEnumerate;

        // Optional function that is to return a key name for display settings objects the enumerate function deemed worth scanning.
        // For example, this may return something like the name of the scheme this object belongs to.
        // Default is to return the display settings type as a key name.
        private SchemeComparisonCustomGroupBy schemeComparisonGroupBy;

        // Cached from engine.
        private List<Scheme> cachedSchemeList;

        // Cached from engine.  Big Dictionary that break schemes into their parts for quick comparison.
        private Dictionary<string, List<(string, byte[])>> cachedSchemeComparisonData;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceJobPortal">JobPortal that contains the facility ID that determines which schemes are looked up.</param>
        /// <param name="childSchemeComparisonEnumerate">Optional function that breaks down a complex display settings of type T into every individually evaluated setting.</param>
        /// <param name="schemeComparisonCustomGroupBy">Optional function that groups a schemes individual display settings into collections with shared keys for easier comparison checking (like by view name).</param>
        public SchemeComparisonCache(IJobPortalEx sourceJobPortal,
            SchemeComparisonCustomEnumerate<T> childSchemeComparisonEnumerate = null,
            SchemeComparisonCustomGroupBy schemeComparisonCustomGroupBy = null)
        {
            this.schemeType = typeof(T);
            this.jobPortal = sourceJobPortal;
            this.schemeComparisonEnumerate = childSchemeComparisonEnumerate;
            this.schemeComparisonGroupBy = schemeComparisonCustomGroupBy;
        }

        /// <summary>
        /// Simplest function, which just returns the display settings object of type T as a base DisplayPropertiesBase.
        /// </summary>
        /// <param name="displaySettings">The display settings object of type T.</param>
        /// <returns>The display settings object of type T cast as a DisplayPropertiesBase.</returns>
        private IEnumerable<DisplayPropertiesBase> DefaultDisplaySettingsEnumerate(T displaySettings)
        {
            // The default enumerator makes the whole settings object one comparison unit with no
            // children.
            yield return displaySettings;
        }

        /// <summary>
        /// Simplest function, which just returns the display settings type.
        /// </summary>
        /// <param name="displaySettings">The display settings object to determine a key by type naming convention.</param>
        /// <returns>A string representation of the display settings object's type.</returns>        
        private string DefaultDisplaySettingsGroupBy(DisplayPropertiesBase displaySettings)
        {
            // By default all settings of one type share one group key, so every scheme is compared
            // against the same list.
            return displaySettings.DisplayPropertyTypeName;
        }

        /// <summary>
        /// Resets all cached lookups for schemes and data.
        /// Cache is rebuilt on the next call to <see cref="GetSchemes"/> or reasonable facsimile method.
        /// </summary>
        public void ResetCachedSchemeData()
        {
            // Both caches are cleared together, because GetSchemes rebuilds the comparison data
            // only when the scheme list is null.
            this.cachedSchemeList = null;
            this.cachedSchemeComparisonData = null;
        }

        /// <summary>
        /// Sets a display settings object to be viewed as a scheme or as properties.
        /// </summary>
        /// <param name="displayProperties">The display settings object to operate on.</param>
        /// <param name="viewedAsScheme">Whether to toggle scheme mode on or off.</param>
        private void SetViewedAsScheme(DisplayPropertiesBase displayProperties, bool viewedAsScheme)
        {
            displayProperties.ViewedAsProperties = !viewedAsScheme;
            displayProperties.ViewedAsScheme = viewedAsScheme;
        }

        /// <summary>
        /// Builds and returns a list of all schemes found for a component type, also building a dictionary
        /// of grouped individual settings by their scheme name and the byte[] code for that setting for fast
        /// comparison to current job settings for single-match anchoring.
        /// </summary>
        /// <returns>A list of schemes for the given settings type.</returns>
        public List<Scheme> GetSchemes()
        {
            if (this.cachedSchemeList == null)
            {
                // Schemes are looked up by the full type name of T and by the job's facility; a
                // change of facility needs ResetCachedSchemeData to take effect.
                System.Collections.ArrayList schemesArray = SchemeTemplateManager.GetSchemeListForFacility(this.schemeType.ToString(), this.jobPortal.Job.FacilityID);

                // build the cached collection of defined schemes
                this.cachedSchemeList = schemesArray.Cast<Scheme>().ToList();

                // add the default settings as the first scheme
                T settingByType = (T)jobPortal.Job.CreatePropertiesFromType(schemeType);          
                // A default scheme built from fresh settings is put first, so default settings can
                // match and win ties as the first match in each lookup.
                Scheme defaultScheme = new Scheme(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRING_DISPLAY_DEFAULT_PROPERTIES), settingByType);
                this.cachedSchemeList.Insert(0, defaultScheme);

                //Build the smart scheme comparison dictionary by iterating all loaded schemes.
                this.cachedSchemeComparisonData = new Dictionary<string, List<(string, byte[])>>();

                foreach (var scheme in this.cachedSchemeList)
                {
                    //This is how power settings service constructs settings objects.
                    T settingByScheme = (T)SchemeTemplateManager.PropertiesFactory(scheme, jobPortal.Job.FacilityAccessor);

                    //We may need to evaluate a whole collection of settings rather than the object itself,
                    //as is the case for components like Views which have detailed children related to display VIEW font, fill + line child, etc.
                    //A lot of overhead to enumerate each time a compare is desired so we evaluate all settings into a collection,
                    //and cache them into a format that is faster to iterate in a via a comparison algorithm like for single match description.
                    foreach (var item in this.schemeComparisonEnumerate?.Invoke(settingByScheme) ?? DefaultDisplaySettingsEnumerate(settingByScheme))
                    {
                        // Items are viewed as properties when their key is taken and as schemes when
                        // their bytes are taken; MatchPropertiesToSchemes treats live settings the same
                        // way so the keys and bytes agree.
                        this.SetViewedAsScheme(item, false);

                        //key is what function is given to determine of types will be grouped by (like a View name).
                        string key = this.schemeComparisonGroupBy?.Invoke(item) ?? this.DefaultDisplaySettingsGroupBy(item);

                        this.SetViewedAsScheme(item, true);
                        
                        //find a cached lookup by obtained key, making a new collection if there isn't a matching key yet.
                        if (!this.cachedSchemeComparisonData.TryGetValue(key, out List<(string, byte[])> lookup))
                        {
                            lookup = new List<(string, byte[])>();
                            this.cachedSchemeComparisonData.Add(key, lookup);
                        }

                        //The smallest "portion" we could grant is a single font's setting.  This may need to be bumped up to be more granular,
                        //but there are no large / heavy display setting size concerns with this type's element groupings.
                        var collapsedSettings = PropertiesComparer.GetCollapsedDisplayPropertyValues(item);
                        var byteCode = PropertiesComparer.GetObjectByteArray(collapsedSettings);

                        //add a new tuple 'collection' to the cache that is the lookup-grouped collection of scheme names paired with, in this lookup group,
                        //the byte equivalent of this scheme's display settings object's value.
                        lookup.Add((scheme.Name, byteCode));
                    }
                }
            }

            return this.cachedSchemeList;
        }

        /// <summary>
        /// Get a list of all scheme names.
        /// </summary>
        /// <returns>A collection of scheme names.</returns>
        public IEnumerable<string> GetSchemeNames()
        {
            return this.GetSchemes().Select(s => s.Name);
        }

        /// <summary>
        /// Convenience function to find a scheme by name in the cached list definition.
        /// </summary>
        /// <param name="schemeName">The name of the scheme to find.</param>
        /// <returns>The scheme matching the name, or null if it could not be found.</returns>
        public Scheme FindSchemeByName(string schemeName)
        {
            return this.GetSchemes().FirstOrDefault(s => s.Name == schemeName);
        }

        /// <summary>
        /// Scans collections of schemes for a match - this is used when determining an active cast setting against all available schemes.
        /// Not all matches are equal: if multiple schemes describe a setting, the current scheme is returned if it matches, otherwise the first match.
        /// </summary>
        /// <param name="currentSchemeName">The scheme name preferred when several schemes match.</param>
        /// <param name="displaySettings">The display settings object to find matches for.</param>
        /// <returns>The name of the matching scheme if one is found within the scheme cache collection, otherwise null.</returns>
        public string MatchPropertiesToSchemes(string currentSchemeName, DisplayPropertiesBase displaySettings)
        {
            string primaryMatchedSchemeName = null;

            //ensure we process something
            var schemes = this.GetSchemes();

            //View the settings as a scheme so they are collapsed the same way as the cached scheme settings.
            this.SetViewedAsScheme(displaySettings, true);

            //compute the byte equivalent of current displayPropertiesObject(s)
            var collapsedSettings = PropertiesComparer.GetCollapsedDisplayPropertyValues(displaySettings);
            var displaySettingsAsBytes = PropertiesComparer.GetObjectByteArray(collapsedSettings);

            //Set viewed as properties for a consistent return of key 'grouped' setting by type: such as a view name.
            this.SetViewedAsScheme(displaySettings, false);

            //Attempt lookup determine matching scheme collection
            string key = this.schemeComparisonGroupBy?.Invoke(displaySettings) ?? this.DefaultDisplaySettingsGroupBy(displaySettings);                      
            // A key with no cached schemes gives no match, not an empty string.
            if (!this.cachedSchemeComparisonData.TryGetValue(key, out List<(string, byte[])> lookup))
                return null;

            foreach (var tuple in lookup)
            {
                if (PropertiesComparer.BitwiseCompare(displaySettingsAsBytes, tuple.Item2))
                {
                    //Take the first match, unless the current scheme also matches.
                    if (primaryMatchedSchemeName == null || tuple.Item1 == currentSchemeName)
                    {
                        primaryMatchedSchemeName = tuple.Item1;
                    }
                }

                //if we matched the current scheme, we can return it right away, breaking out of the loop early
                if (primaryMatchedSchemeName != null && (primaryMatchedSchemeName == currentSchemeName))
                    break;
            }

            return primaryMatchedSchemeName;
        }
    }
}
