/*
 * Collects the services a custom report item instance asks for and hands them to it. The
 * constructor checks which of IUsesReportEnvironment, IUsesUnitsConversion, ICriSettingsManager
 * and IInteractiveCri the instance implements. For the current report and row, it resolves only
 * the matching values: evaluated custom properties, the environment service, a units converter,
 * stored settings, and a state source with its identifying data. ApplyEnvironment later pushes
 * those stored values into an instance, so it relies on the constructor having seen an instance
 * with the same interfaces. Items with no custom properties or no matching stored setting share
 * one static empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml.Schema;
using LormeNix.Reporting.ReportEngine.DataExtension;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
    /// Provides various services for a hosted custom report item instance to make
    /// use of when performing rendering.
    /// </summary>
    public class CriEnvironment
    {
        private IDictionary<string, object> _criParameters;
        private Dictionary<string, object> _criSettingValues;
        private IReportEnvironmentService _reportEnvironment;
        private ICriUnitsService _unitsService;
        private ICriStateSource _stateSource;
        private Guid _reportDefinitionId;
        private string _reportItemName;

        private bool _usesEnvironment;
        private bool _usesUnits;
        private bool _usesSettings;
        private bool _isInteractive;

        /// <summary>
        /// Indicates if the instance requests report environment services.
        /// </summary>
        public bool UsesReportEnvironment
        {
            get { return _usesEnvironment; }
        }

        /// <summary>
        /// Indicates if the instance requests units conversion services.
        /// </summary>
        public bool UsesUnitsConversion
        {
            get { return _usesUnits; }
        }

        /// <summary>
        /// Indicates if the instance manages its own stored settings.
        /// </summary>
        public bool UsesSettings
        {
            get { return _usesSettings; }
        }

        /// <summary>
        /// Indicates if the instance uses state management to record interactive design information.
        /// </summary>
        public bool IsInteractive
        {
            get { return _isInteractive; }
        }

        /// <summary>
        /// Each flag and its field are set together, so a field stays null whenever its flag is
        /// false.
        /// </summary>
        internal CriEnvironment(CustomReportItem reportItem, ICustomReportItem instance, Report runtimeReport, Row currentRow)
        {
            _criParameters = ResolveParameters(reportItem, runtimeReport, currentRow);

            if (instance is IUsesReportEnvironment)
            {
                _usesEnvironment = true;
                _reportEnvironment = runtimeReport.EnvironmentService;
            }

            if (instance is IUsesUnitsConversion)
            {
                _usesUnits = true;
                _unitsService = ResolveUnitsService(runtimeReport, currentRow);
            }

            ICriSettingsManager settingsManager = instance as ICriSettingsManager;
            if (settingsManager != null)
            {
                _usesSettings = true;
                _criSettingValues = ResolveCriSettings(reportItem, settingsManager, runtimeReport);
            }

            if (instance is IInteractiveCri)
            {
                _isInteractive = true;
                // An interactive item needs the environment service even without
                // IUsesReportEnvironment, because ApplyEnvironment reads the output units set and
                // output language ids from it.
                _stateSource = ResolveStateSource(reportItem, runtimeReport, currentRow);
                _reportDefinitionId = runtimeReport.ReportDefinition.ReportDefinitionId;
                _reportItemName = reportItem.Name.Nm;
                _reportEnvironment = runtimeReport.EnvironmentService;
            }
        }

        /// <summary>
        /// Shared by every instance as the result for items with no custom properties and for items
        /// without a matching stored setting.
        /// </summary>
        static Dictionary<string, object> _emptyParameters = new Dictionary<string, object>();

        public void ApplyEnvironment(ICustomReportItem criInstance)
        {
            // Properties are passed to every instance, whether or not it implements any of the
            // optional interfaces.
            criInstance.SetProperties(_criParameters);

            var usesReportEnvironment = criInstance as IUsesReportEnvironment;
            if (usesReportEnvironment != null)
            {
                usesReportEnvironment.AcquireReportEnvironment(_reportEnvironment);
            }

            var usesUnitsConversion = criInstance as IUsesUnitsConversion;
            if (usesUnitsConversion != null)
            {
                usesUnitsConversion.AcquireCriUnitsService(_unitsService);
            }

            var settingsManager = criInstance as ICriSettingsManager;
            if (settingsManager != null)
            {
                settingsManager.ApplySettings(_criSettingValues);
            }

            var interactiveCri = criInstance as IInteractiveCri;
            if (interactiveCri != null)
            {
                // The state source is first told which report definition, output units, output
                // language and item it serves, and only then handed to the item.
                _stateSource.UpdateReportItemState(_reportDefinitionId,
                    _reportEnvironment.OutputUnitsSet.Id,
                    _reportEnvironment.OutputLanguage.Id,
                    _reportItemName);

                interactiveCri.StateSource = _stateSource;
            }
        }

        private static IDictionary<string, object> ResolveParameters(CustomReportItem reportItem, Report runtimeReport, Row currentRow)
        {
            Dictionary<string, object> parameters;

            // With no properties, the shared empty dictionary is returned instead of allocating a
            // new one.
            if (reportItem.CustomProperties == null || reportItem.CustomProperties.Count == 0)
            {
                parameters = _emptyParameters;
            }
            else
            {
                parameters = new Dictionary<string, object>(reportItem.CustomProperties.Count);
                foreach (CustomProperty property in reportItem.CustomProperties)
                {
                    // Both the name and the value are expressions evaluated against the current
                    // row, so the same item can receive different properties per row.
                    var name = property.Name.EvaluateString(runtimeReport, currentRow);
                    var value = property.Value.Evaluate(runtimeReport, currentRow);
                    try
                    {
                        parameters.Add(name, value);
                    }
                    catch
                    {
                        // If Add fails, for instance because two properties evaluate to the same
                        // name, the error is logged with that name and value and the first value
                        // is kept. The remaining properties are still processed.
                        runtimeReport.Log.LogError(4,
                            string.Format(CultureInfo.InvariantCulture,
                            EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_PropertAlreadySet"), name, value));
                    }
                }
            }
            return parameters;
        }

        private static ICriStateSource ResolveStateSource(CustomReportItem reportItem, Report runtimeReport, Row currentRow)
        {
            ICriStateSource source = null;
            if (reportItem.StateSource != null)
            {
                // The as cast yields null when the expression evaluates to something that is not
                // an ICriStateSource, and that case falls through to the report's default state
                // source.
                source = reportItem.StateSource.Evaluate(runtimeReport, currentRow) as ICriStateSource;
            }

            if (source == null)
            {
                source = runtimeReport.DefaultCriStateSource;
            }

            return source;
        }

        private static ICriUnitsService ResolveUnitsService(Report runtimeReport, Row currentRow)
        {
            UnitsSet nativeSet = null;
            // The native units set comes from the current row's R when one exists; without it, the
            // default native set is used. Conversion always targets the report's output units set.
            if (currentRow != null && currentRow.R != null)
            {
                nativeSet = UnitsManager.LoadNativeUnitsSet(currentRow.R.NativeUnitsSet);
            }
            else
            {
                nativeSet = UnitsManager.LoadDefaultNativeUnitsSet();
            }

            return new CriUnitsService(nativeSet, runtimeReport.OutputUnitsSet);
        }

        private static Dictionary<string, object> ResolveCriSettings(CustomReportItem reportItem, ICriSettingsManager manager, Report runtimeReport)
        {
            Dictionary<string, object> csv;

            RuntimeCriSetting setting;
            // A stored setting is used only when one exists under this item's name and its CriType
            // matches the item's type. Otherwise the item gets the shared empty dictionary.
            if (runtimeReport.CriSettings.TryGetSetting(reportItem.Name.Nm, out setting) && setting.CriType == reportItem.Type)
            {
                csv = CriSettingsHelper.ProcessSettingValues(manager, setting);
            }
            else
            {
                csv = _emptyParameters;
            }
            return csv;
        }
    }
}
