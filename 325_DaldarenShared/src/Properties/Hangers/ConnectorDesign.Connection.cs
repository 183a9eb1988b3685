using Daldaren.Geometry;

namespace Daldaren.Shared
{
    /// <summary>
    /// What a design tells of the connection it fits (part 185 writes them in the attachable's
    /// details): the labels of the supported and supporting members, inside the suite and in the
    /// design program, and where the connection sits on each member.
    /// </summary>
    public partial class ConnectorDesign
    {
        public string SupportedMemberInternalLabel { get; set; }

        public string SupportedMemberExternalLabel { get; set; }

        public string SupportingMemberInternalLabel { get; set; }

        public string SupportingMemberExternalLabel { get; set; }

        /// <summary>Where the connection sits on the supported member, after the design.</summary>
        public FPoint SupportedConnectionLocationFinal { get; set; }

        /// <summary>Where the connection sits on the supporting member, after the design.</summary>
        public FPoint SupportingConnectionLocationFinal { get; set; }
    }
}
