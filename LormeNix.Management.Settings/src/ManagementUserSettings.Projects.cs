using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// The settings the projects screens (part 182) keep for the user: the projects shell's quick
    /// access toolbar, the entity open when the shell was last closed, the choices the dialogs
    /// remember (import pattern, archive and purge query, quick add lists, folders), what the
    /// trees and grids show, and the defaults a multi family job takes.
    /// </summary>
    public partial class ManagementUserSettings
    {
        [XmlElement]
        public string ProjectQuickAccessToolbar { get; set; }

        // The project or order transaction open when the projects shell was last closed: its id,
        // database id and type's full name.
        [XmlElement]
        public Guid? LastClosedEntityId { get; set; }

        [XmlElement]
        public long? LastClosedEntitydbId { get; set; }

        [XmlElement]
        public string LastClosedEntityTypeName { get; set; }

        [XmlElement]
        public Guid? LastSelectedImportModelImportPatternId { get; set; }

        [XmlElement]
        public Guid? LastSelectedArchivePurgeQueryId { get; set; }

        [XmlElement]
        public List<Guid> QuickAddSelectedStandardItemListIds { get; set; } = new List<Guid>();

        [XmlElement]
        public bool QuickAddAutoAddServicesSelected { get; set; }

        [XmlElement]
        public string LastStructureRootCheckoutPath { get; set; }

        [XmlElement]
        public string LastExportStructureExportFilePath { get; set; }

        [XmlElement]
        public bool ShowReleaseGroups { get; set; }

        [XmlElement]
        public bool SupplierGroupsShowSpecialOrdersOnly { get; set; }

        [XmlElement]
        public bool ShowNameSuffixFieldInItemOverview { get; set; }

        [XmlElement]
        public bool HideProjectDeliveryGroupsInProjectTree { get; set; }

        // The defaults of a multi family job; unset, the project's first loaded transaction's.
        [XmlElement]
        public Guid? MultiFamilySalesPersonId { get; set; }

        [XmlElement]
        public Guid? MultiFamilyCustomerId { get; set; }

        [XmlElement]
        public Guid? MultiFamilyContactId { get; set; }

        [XmlElement]
        public Guid? MultiFamilyTaxRateGroupId { get; set; }
    }
}
