using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.Resources;
using System;
using System.Xml;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Provides design-time access to the one (optional) prerequisite command that can be
    /// associated with a Report.  The use of a Prerequisite Command is an alternative to the
    /// Design-time Connection and Query for the Report, and controls the 'acquisition' of
    /// data for use by the Report during runtime, typically from a suitable database.
    /// </summary>
    [Serializable]
    public class DesignPrerequisiteCommand : BaseDesignItem, IDocumentMemento
    {
        private const string _rootXmlTag = "PrerequisiteCommand";
        /// <summary>
        /// The report definition itself holds the command's state, so this wrapper keeps no copy.
        /// Every property reads and writes straight through to it.
        /// </summary>
        private ExReportDefn _rdlExReportDefn;


        internal DesignPrerequisiteCommand(BaseDesignItem parent, ExReportDefn rdlExReportDefn)
            : base(parent, rdlExReportDefn)
        {
            _rdlExReportDefn = rdlExReportDefn;
        }


        /// <summary>
        /// Get or sets the unique (provider) ID of the command to be used to determine the
        /// data required to be made available to the Report
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public Guid CommandId
        {
            get { return _rdlExReportDefn.PrerequisiteCommandId; }
            // The event is raised only when the value actually changes, so assigning the same id
            // again leaves bound views and change tracking untouched.
            set { if (_rdlExReportDefn.PrerequisiteCommandId != value) { _rdlExReportDefn.PrerequisiteCommandId = value; OnPropertyChanged("CommandId"); } }
        }


        /// <summary>
        /// Gets the (provider) name of the command used to determine the
        /// data required to be made available to the Report
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string CommandName
        {
            get
            {
                // With no owning design report the name cannot be resolved, and the getter yields
                // null instead of throwing.
                DesignerModel.Layout.DesignReport designReport = GetDesignReport();

                if (designReport != null)
                {
                    // The name is not stored in the definition. It is looked up on each read by
                    // matching CommandId against the commands currently available, so it is null
                    // if that id is no longer offered.
                    foreach (ProcessingCommand processingCommand in designReport.GetAvailableProcessingCommands())
                    {
                        if (processingCommand.Id == CommandId) return processingCommand.Name;
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// This property defines information to be interpreted by the command provider, and
        /// is stored and retrieved when the design is (re-)opened.  Typically this will be
        /// the serialized, XML equivalent of data returned by the command provider for
        /// design-time use and can then be interpreted with reference to a the GetAvailableProcessingCommands
        /// method of a design-time Report.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string CommandConfiguration
        {
            get { return _rdlExReportDefn.PrerequisiteCommandConfiguration; }
            set { if (_rdlExReportDefn.PrerequisiteCommandConfiguration != value) { _rdlExReportDefn.PrerequisiteCommandConfiguration = value; OnPropertyChanged("CommandConfiguration"); } }
        }


        /// <summary>
        /// Gets or sets whether the command uses settings parameters
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool UsesSettings
        {
            get { return _rdlExReportDefn.PrerequisiteCommandUsesSettings; }
            set { if (_rdlExReportDefn.PrerequisiteCommandUsesSettings != value) { _rdlExReportDefn.PrerequisiteCommandUsesSettings = value; OnPropertyChanged("UsesSettings"); } }
        }


        internal override bool IsPopulated
        {
            // An empty Guid means no command is set, so a report with a Guid.Empty id counts as
            // having no prerequisite command.
            get { return _rdlExReportDefn.PrerequisiteCommandId != Guid.Empty; }
        }


        internal override void ToXml(XmlWriter writer)
        {
            // CommandId is always written, even when empty. The other two elements are written
            // only when they differ from their defaults, so a missing element reads back as an
            // empty configuration or false.
            RdlPersistenceHelper.Serialize(writer, "CommandId", _rdlExReportDefn.PrerequisiteCommandId.ToString());

            if (!string.IsNullOrEmpty(_rdlExReportDefn.PrerequisiteCommandConfiguration))
            {
                RdlPersistenceHelper.Serialize(writer, "Configuration", _rdlExReportDefn.PrerequisiteCommandConfiguration);
            }

            if (_rdlExReportDefn.PrerequisiteCommandUsesSettings)
            {
                RdlPersistenceHelper.Serialize(writer, "CommandUsesSettings", _rdlExReportDefn.PrerequisiteCommandUsesSettings);
            }
        }


        #region IDocumentMemento Members

        /// <inheritdoc />
        public string BuildMemento(object context)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(stringBuilder))
            {
                // Start the tag identifying this item
                writer.WriteStartElement(_rootXmlTag);
                // Now ask the item itself to serialize
                ToXml(writer);
                // Close the root tag, needed if XML fragments are have been generated for storage or passing around.
                writer.WriteEndElement();
            }
            // Return the resulting string
            return stringBuilder.ToString();
        }

        /// <inheritdoc />
        public void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            // These defaults apply to any element that is absent from the memento. A null, blank
            // or wrongly rooted memento therefore resets all three properties and removes the
            // command.
            Guid commandId = Guid.Empty;
            string configuration = string.Empty;
            bool commandUsesSettings = false;

            if (!string.IsNullOrWhiteSpace(memento))
            {
                var xmlNode = ObservableItem.CreateRDLFragment(memento);

                if (xmlNode.LocalName == _rootXmlTag)
                {
                    foreach (XmlNode member in xmlNode.ChildNodes)
                    {
                        if (member.LocalName == "CommandId")
                        {
                            // Guid.Parse and bool.Parse throw on malformed text, so a corrupted
                            // memento fails here before any property has been assigned.
                            commandId = Guid.Parse(member.InnerText);
                        }
                        else if (member.LocalName == "Configuration")
                        {
                            configuration = member.InnerText;
                        }
                        else if (member.LocalName == "CommandUsesSettings")
                        {
                            commandUsesSettings = bool.Parse(member.InnerText);
                        }
                    }
                }
            }

            // Check to see if we need to replace (or even to remove) the command...
            CommandId = commandId;
            CommandConfiguration = configuration;
            UsesSettings = commandUsesSettings;
        }

        #endregion


        #region Control Members

        /// <inheritdoc />
        public override string ToString()
        {
            if (IsPopulated)
            {
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignPrerequisiteCommand_Defined");
            }
            return ReportingResourceHelper.GetResourceString("DesignerModel_DesignPrerequisiteCommand_NoneDefined");
        }

        #endregion
    }
}
