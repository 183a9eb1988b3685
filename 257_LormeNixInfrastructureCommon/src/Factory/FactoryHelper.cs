/*
 * Fills a composite factory with factory instances named in a semicolon-separated list of type
 * names. The list is read from app settings under the composite factory's full type name, or from
 * global resources under that name with dots replaced by underscores, as chosen by the static
 * UseSettingsFromResources flag. InitializeCompositeFactory gets the names from
 * GetFactoriesToRegister, resolves and instantiates each, then adds them in one call. The flag is
 * shared by all callers, so it must be set before initialization.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.Common.Factory
{
    /// <summary>
    /// Helper class for assisting in configuring setting up factories.
    /// </summary>
    public class FactoryHelper
    {
        /// <summary>
        /// Static, so one value applies to every composite factory initialized afterwards in the
        /// process.
        /// </summary>
        private static bool _useSettingsFromResources;

        /// <summary>
        /// If set to true, CompositeFactories will be initialized and configured using settings from the
        /// resx file, rather than from the app.config as previously.
        /// </summary>
        public static bool UseSettingsFromResources
        {
            get { return _useSettingsFromResources; }
            set { _useSettingsFromResources = value; }
        }

        /// <summary>
        /// Configure the composite factory with correct settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="compositeFactory">factory to configure</param>
        /// <exception cref="ArgumentException">If the factoryname is not found in the app.config an ArgumentException is thrown</exception>
        public static void InitializeCompositeFactory<T>(ICompositeFactory<T> compositeFactory)
        {
            if (compositeFactory == null)
            {
                throw new ArgumentException("CompositeFactory passed in cannot be null!", "compositeFactory");
            }

            // Names arrive trimmed with blank entries dropped; a missing setting yields no names,
            // so the factory receives an empty array.
            IEnumerable<string> setting = GetFactoriesToRegister(compositeFactory);
            var factoriesToAdd = new List<IFactory<T>>();

            foreach (string factory in setting)
            {
                // Type.GetType resolves a name with no assembly part only from the calling
                // assembly or mscorlib, so other types need assembly-qualified names; an
                // unresolved name gives null.
                Type effectiveType = Type.GetType(factory);
                if (effectiveType == null)
                {
                    throw new ArgumentException(String.Format("Factory {0} not found when configuring Composite Factory {1}", factory, compositeFactory.GetType().Name));
                }

                // Needs a public parameterless constructor; the as-cast gives null for a type that
                // does not implement IFactory of this exact T.
                var factoryInstance = Activator.CreateInstance(effectiveType) as IFactory<T>;
                if (factoryInstance == null)
                {
                    throw new ArgumentException(String.Format("Factory {0} does not implement IFactory when configuring Composite Factory {1}", factory, compositeFactory.GetType().Name));
                }

                factoriesToAdd.Add(factoryInstance);
            }

            // Instances are added only after every name resolves, so a bad entry throws before the
            // composite factory receives any of them; order follows the setting.
            compositeFactory.AddFactories(factoriesToAdd.ToArray());
        }

        private static IEnumerable<string> GetFactoriesToRegister<T>(ICompositeFactory<T> compositeFactory)
        {
            string compositeFactoryName = compositeFactory.GetType().FullName;

            string setting;

            if (UseSettingsFromResources)
            {
                // For example "A.B.MyComposite" is looked up as "A_B_MyComposite" in resource
                // mode.
                compositeFactoryName = compositeFactoryName.Replace('.', '_');
                setting = GlobalResources.GetString(compositeFactoryName);
            }
            else
            {
                // AppSettings returns null for an absent key, which the split below turns into an
                // empty list.
                setting = ConfigurationManager.AppSettings[compositeFactoryName];
            }

            // A missing setting produces no factories. Entries are trimmed, and those that are
            // empty or only whitespace are skipped.
            IEnumerable<string> factoriesToRegister = (setting == null ? new string[0] : setting.Split(new[] {';'}))
                .Select(factory => factory.Trim())
                .Where(factory => factory.Length > 0);
            return factoriesToRegister;
        }

        /// <summary>
        /// Calls to this method are compiled in only when the DEBUGX symbol is defined.
        /// </summary>
        [Conditional("DEBUGX")]
        private static void VerifyFusionCompositeFactorySettings(string factoryName)
        {
            string applicationName = ConfigurationManager.AppSettings["ApplicationName"];
            // Any application name other than Fusion, compared case-insensitively, ends the check;
            // an absent name lets it continue.
            if (applicationName != null && applicationName.ToLower() != "Fusion".ToLower())
            {
                return;
            }

            string engineeringSetting = ConfigurationManager.AppSettings[factoryName];

            string releaseSetting = GlobalResources.GetString(factoryName.Replace('.', '_'));
            // With no resource entry there is nothing to compare against.
            if (releaseSetting == null)
            {
                return;
            }

            var separator = new[] {';'};
            IEnumerable<string> eSettings = engineeringSetting.Split(separator, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim()
                );
            IEnumerable<string> rSettings = releaseSetting.Split(separator, StringSplitOptions.RemoveEmptyEntries).
                Select(s => s.Trim());
        }

        /// <summary>
        /// Calls are compiled in only in DEBUG builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void VerifyFactoriesContainedInOtherList(IEnumerable<string> factories,
                                                                IEnumerable<string> list,
                                                                string formatMessage)
        {
            // Each entry of factories missing from list, compared case-insensitively in the
            // current culture, is written through formatMessage with the name as argument {0};
            // list is enumerated again for each entry.
            foreach (
                string configFactory in
                    factories.Where(
                        configFactory =>
                        !list.Contains(configFactory, StringComparer.CurrentCultureIgnoreCase)))
            {
                Debug.WriteLine(String.Format(formatMessage, configFactory));
            }
        }
    }
}
