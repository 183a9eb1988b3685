/*
 * Builds an extension part of a report definition from an XML element: a style manager, optional
 * report setting definitions, a prerequisite command (id, configuration text and a settings flag)
 * and the context types a parent context must supply. The constructor walks the element's child
 * elements once and dispatches on each element's name. Unexpected names are written to the owning
 * report's log at level 4 instead of throwing, so parsing carries on with the next child. The
 * parsed values are exposed as read-write properties. FinalPass, which runs after construction,
 * forwards the final pass to the style manager and to the setting definitions when they exist.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using System.Collections;
using System.Globalization;

using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class ExReportDefn : ReportLink
    {
        StyleManager _styleManager;
        ReportSettingDefinitions _reportSettingDefinitions;
        Guid _prerequisiteCommandId;
        string _prerequisiteCommandConfiguration;
        bool _prerequisiteCommandUsesSettings;
        /// <summary>
        /// Contains a list of types, that are "required" by the prior context, before this report gets run.
        /// </summary>
        List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> _parentRequiredContextTypes;

        public ExReportDefn(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            // The style manager reads the whole node, not a Styles child. That is why the "Styles"
            // case below only needs to skip that element so it isn't logged as unknown.
            _styleManager = new StyleManager(reportDefinition, this, node);
            // Starts empty so ParentRequiredContextTypes is never null when no
            // ParentRequiredContext element appears or its text is empty.
            _parentRequiredContextTypes = new List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType>();

            // Loop thru all the child nodes
            foreach (XmlNode xNode in node.ChildNodes)
            {
                // Text, comment and whitespace nodes are skipped, so only elements reach the name
                // switch.
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;

                switch (xNode.Name)
                {
                    case "Styles":
                        break;

					case "ReportSettingDefinitions":
						_reportSettingDefinitions = new ReportSettingDefinitions(reportDefinition, this, xNode);
						break;

                    case "ReportPrerequisiteCommand":
                        // Only the id is reset here, which lets the check after the loop detect a
                        // missing CommandId. Configuration and the flag keep any values from an
                        // earlier prerequisite element.
                        _prerequisiteCommandId = Guid.Empty;
                        foreach (XmlNode commandNode in xNode.ChildNodes)
                        {
                            if (commandNode.NodeType != XmlNodeType.Element)
                                continue;
                            switch (commandNode.Name)
                            {
                                case "CommandId":
                                    // XmlConvert.ToGuid throws a FormatException on malformed
                                    // text, so a bad id stops construction instead of being
                                    // logged.
                                    _prerequisiteCommandId = XmlConvert.ToGuid(commandNode.InnerText);
                                    break;
                                case "Configuration":
                                    _prerequisiteCommandConfiguration = commandNode.InnerText;
                                    break;
                                case "CommandUsesSettings":
                                    // XmlConvert.ToBoolean accepts only "true", "false", "1" or
                                    // "0", ignoring surrounding whitespace. Any other text throws.
                                    _prerequisiteCommandUsesSettings = XmlConvert.ToBoolean(commandNode.InnerText);
                                    break;
                                default:
                                    // Unrecognised children of the prerequisite element are logged
                                    // and skipped, and the remaining children are still read.
                                    OwnerReport.Log.LogError(
                                        4,
                                        string.Format(
                                        CultureInfo.InvariantCulture,
                                        EngineResourceHelper.GetResourceString("RDLEngine_RDLMExReportDefn_CommandError"),
                                        xNode.Name));
                                    break;
                            }
                        }
                        // A missing id is logged, not thrown, so the object still builds with
                        // Guid.Empty as its prerequisite command id.
                        if (_prerequisiteCommandId == Guid.Empty)
                        {
                            OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_RDLMExReportDefn_CommandIdError"));
                        }
                        break;

                    case "ParentRequiredContext":
                        // Empty or absent text leaves the list unchanged, which is the empty list
                        // from construction unless an earlier element filled it.
                        if (string.IsNullOrEmpty(xNode.InnerText))
                        {
                            break;
                        }

                        IList<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> requiredTypes
                            = LormeNix.Reporting.ReportEngine.DataContext.DataContextHelper.DefineAllowedContextTypes(xNode.InnerText);
                        // The helper's result is copied into a new List to match the field's type.
                        // If this element appears again, the later list replaces the earlier one.
                        _parentRequiredContextTypes = new List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType>(requiredTypes);

                        break;

                    default:
                        OwnerReport.Log.LogError(
                            4,
                            string.Format(
                                CultureInfo.InvariantCulture,
                                EngineResourceHelper.GetResourceString("RDLEngine_RDLMExReportDefn_UnknownElement"),
                                xNode.Name));
                        break;
                }
            }
        }

        public StyleManager StyleManager
        {
            get { return _styleManager; }
            set { _styleManager = value; }
        }

        public ReportSettingDefinitions ReportSettingDefinitions
        {
            get { return _reportSettingDefinitions; }
            set { _reportSettingDefinitions = value; }
        }

        public Guid PrerequisiteCommandId
        {
            get { return _prerequisiteCommandId; }
            set { _prerequisiteCommandId = value; }
        }

        public string PrerequisiteCommandConfiguration
        {
            get { return _prerequisiteCommandConfiguration; }
            set { _prerequisiteCommandConfiguration = value; }
        }

        public bool PrerequisiteCommandUsesSettings
        {
            get { return _prerequisiteCommandUsesSettings; }
            set { _prerequisiteCommandUsesSettings = value; }
        }

        /// <summary>
        /// Contains a list of types, that are "required" by the prior context, before this report gets run.
        /// </summary>
        public List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> ParentRequiredContextTypes
        {
            get { return _parentRequiredContextTypes; }
            set { _parentRequiredContextTypes = value; }
        }

        /// <summary>
        /// Only parts that exist get the final pass. Setting definitions stay null unless their
        /// element was present, and the style manager goes first.
        /// </summary>
        override internal void FinalPass()
        {
            if (_styleManager != null)
            {
                _styleManager.FinalPass();
            }

			if (_reportSettingDefinitions != null)
			{
				_reportSettingDefinitions.FinalPass();
			}
        }
    }
}
