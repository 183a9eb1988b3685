/*
 * A static entry point that gathers every AliasedStrings provider and keeps them all configured
 * with one alias setup. The static constructor searches the application base directory for
 * StringFactory types in the listed assemblies. It registers each factory's provider with
 * GlobalResources, wrapped in a facade, then initializes all providers with no aliases and the
 * current culture. Two setups, screen and output, each hold an alias set and a culture; the
 * setters and SetAliasType push the active one to every provider, which clears their cached text.
 * Until such a push, lookups only have the markers stripped.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Infrastructure.Resources.Strings
{
    public enum AliasType
    {
        Screen = 0,
        Output,
    }

    public class Strings
    {
        static List<AliasedStrings> stringCollections;

        /// <summary>
        /// These names are passed to TypeSearcher as given; the last entry comes from
        /// GlobalResources.
        /// </summary>
        static readonly string[] AssembliesToLookFor =
        {
            "Utilities.dll",
            "LormeNix.DisplayProperties.dll",
            "DesignInterface.dll",
            "OfsOutputDataProvider.dll",
            "LormeNix.Engineering.Reporting.Provider.dll",
            GlobalResources.ResourcesAssembliesPattern,
        };

        internal static IList<StringFactory> DiscoverStringFactories()
        {

            // The process-wide current directory is pointed at the base directory so that "."
            // resolves there, and it is restored in finally even when the search throws.
            string saveCurrdir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            List<StringFactory> stringFactories = new List<StringFactory>();
            try
            {
                DirectoryInfo currdir = new DirectoryInfo(".");
                // A shallow search: TypeSearchOptions has no AutomaticShallow member; no SearchRecursively flag keeps it to this folder.
                stringFactories.AddRange(TypeSearcher.GetInstances<StringFactory>(currdir.FullName, AssembliesToLookFor, TypeSearchOptions.None));
            }
            finally
            {
                Environment.CurrentDirectory = saveCurrdir;
            }

            return stringFactories;
        }

        static private ApplicationNameSettings applicationSettings;
        static private AliasType currentAlias = AliasType.Screen;
        static private Hashtable outputAliasSet = null;
        static private Hashtable screenAliasSet = null;
        /// <summary>
        /// Both cultures are captured when the type initializes, from the culture of the thread
        /// doing so.
        /// </summary>
        static private CultureInfo outputCulture = CultureInfo.CurrentCulture;
        static private CultureInfo screenCulture = CultureInfo.CurrentCulture;

        static Strings()
        {
            stringCollections = new List<AliasedStrings>();

            foreach (StringFactory factory in DiscoverStringFactories())
            {
                AliasedStrings stringProvider = factory.GetStrings();
                stringCollections.Add(stringProvider);
            }

            // Each provider is registered under its enum type's assembly-qualified name.
            IEnumKeyedStringProvider[] enumKeyedProviders =
                 stringCollections.Select(als => new AliasedStringsFacade(als, als.EnumType.AssemblyQualifiedName)).ToArray();
            GlobalResources.RegisterStringProvider(enumKeyedProviders);

            // This runs with no aliases, so providers work before any setter is called.
            InitializeAliasedStrings();
        }

        static private void InitializeAliasedStrings()
        {
            InitializeAliasedStrings(null, CultureInfo.CurrentCulture);
        }

        static private void InitializeAliasedStrings(Hashtable aliasTable, CultureInfo culture)
        {
            // Pairs whose key equals its value are dropped from a copy, which leaves the caller's
            // table untouched. The default set maps each entry to itself except Seam Nailing
            // Stud→Critical Stud, so it reduces to that one alias.
            if (aliasTable == null)
            {
                aliasTable = new Hashtable();
            }
            else if (aliasTable.Count > 0)
            {
                Hashtable tempTable = new Hashtable(aliasTable);
                foreach (DictionaryEntry entry in aliasTable)
                    if (entry.Key.Equals(entry.Value))
                        tempTable.Remove(entry.Key);
                aliasTable = tempTable;
            }

            List<String> sortedAliasList = new List<string>();
            foreach (string key in aliasTable.Keys)
                sortedAliasList.Add(key);

            // Longest keys come first (for example, End Stud at 8 characters before Stud at 4), so
            // AutoAlias replaces phrases before the words inside them; keys of equal length have
            // no set order.
            sortedAliasList.Sort(delegate(string a, string b) { return b.Length.CompareTo(a.Length); });

            // All providers share the same table and list instances.
            foreach (AliasedStrings provider in stringCollections)
                provider.InitializeAliasedStrings(aliasTable, sortedAliasList, applicationSettings, culture);
        }

        /// <summary>
        /// Looks up the text for the given id from the registered string providers.
        /// </summary>
        static public string Text(Enum id)
        {
            // Text is resolved through GlobalResources, where the static constructor registered
            // the facades.
            return GlobalResources.GetString(id);
        }

        public static Hashtable GetDefaultAliasSet()
        {
            Hashtable defaultAliasSet = AliasingUtility.GetDefaultAliasSet();
            return defaultAliasSet;
        }

        #region Engine Global Setter Methods

        public static ApplicationNameSettings ApplicationSettings
        {
            get
            {
                return applicationSettings;
            }
        }

        public static AliasType CurrentAlias
        {
            get { return currentAlias; }

            private set { currentAlias = value; }
        }

        public static Hashtable OutputAliasSet
        {
            get
            {
                // Null, whether initially or after a setter was passed null, means the default set
                // is rebuilt here.
                if (outputAliasSet == null)
                {
                    outputAliasSet = GetDefaultAliasSet();
                }
                return outputAliasSet;
            }
        }

        public static Hashtable ScreenAliasSet
        {
            get
            {
                if (screenAliasSet == null)
                {
                    screenAliasSet = GetDefaultAliasSet();
                }
                return screenAliasSet;
            }
        }

        // this happens at the end when we are about to show a bunch of alias stuff.
        public static void ModifyAllWithAlias()
        {
            // The CurrentAlias shows whether to alias with output or screen setup.
            if (currentAlias == AliasType.Screen)
                InitializeAliasedStrings(ScreenAliasSet, screenCulture);
            else
                InitializeAliasedStrings(OutputAliasSet, outputCulture);
        }

        /// <summary>
        /// Nothing is reinitialized when the alias type is unchanged.
        /// </summary>
        public static void SetAliasType(AliasType aliasType)
        {
            if (currentAlias != aliasType)
            {
                currentAlias = aliasType;
                ModifyAllWithAlias();
            }
        }

        public static void SetOutputStringResourceSettings(Hashtable outputSet,
                                                               CultureInfo outputCulture,
                                                               ApplicationNameSettings applicationSettings)
        {
            Strings.outputAliasSet = outputSet;
            Strings.outputCulture = outputCulture;
            // Application settings are shared by both setups, so the last setter call also applies
            // to the screen setup.
            Strings.applicationSettings = applicationSettings;

            // When output is not the active type, the new values wait for the next switch to
            // output.
            if (currentAlias == AliasType.Output)
                ModifyAllWithAlias();
        }

        public static void SetScreenStringResourceSettings(Hashtable screenSet,
                                                               CultureInfo screenCulture,
                                                               ApplicationNameSettings applicationSettings)
        {
            Strings.screenAliasSet = screenSet;
            Strings.screenCulture = screenCulture;
            Strings.applicationSettings = applicationSettings;

            // When screen is not the active type, these values take effect at the next switch to
            // screen.
            if (currentAlias == AliasType.Screen)
                ModifyAllWithAlias();
        }

        #endregion
    }
}
