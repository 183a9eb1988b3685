/*
 * Holds the root XML names and structure version of the member settings document, the tags for its
 * diagram style entries, and the data-access profile of those diagram style objects.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess 
{
    public static class MemberImageConstants
    {
        public const int CurrentMemberSettingsStructureVersion = 2; // Current structure version of the Member Settings XML document.

        public const string RootSettingsXmlTag = "MemberSettings";
        public const string RootStructureVersionAttrib = "Version";

        public const string MemberDiagramStyleXmlTag = "MemberDiagramStyle";
        public const string MemberDiagramStylesXmlTag = "MemberDiagramStyles";

        /// <summary>
        /// This is read from MemberDiagramStyleObjectDac's descriptor once, when this class is
        /// first initialized.
        /// </summary>
        public static readonly DacProfile MemberDiagramStyleObjectProfile = MemberDiagramStyleObjectDac.Descriptor.Profile;
    }
}
