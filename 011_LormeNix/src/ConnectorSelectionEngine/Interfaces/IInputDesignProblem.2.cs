/*
 * Holds the input to IConnectorSelectionEngine.Select: region, methodology and connector filters,
 * required seat lengths, the supporting and supported members, reporting of failed solutions, and
 * the material list.
 */
using System.Collections.Generic;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IInputDesignProblem
    {
        Region Region { get; set; }
        DesignMethodology DesignMethodology { get; set; }
        ConnectorType Type { get; set; }
        ConnectorGroup ConnectorGroup { get; set; }
        ConnectorOption ConnectorOption { get; set; }

        float RequiredSeatLength { get; set; }
        float RequiredSeatLengthWithWebStiffeners { get; set; }
        ISupportingMember SupportingMember { get; set; }
        /// <summary>
        /// This has no setter, so supported members are added to the existing list and the list is
        /// never replaced.
        /// </summary>
        IList<ISupportedMember> SupportedMembers { get; }
        bool ReportFailedSolutions { get; set; }

        IEnumerable<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> MaterialList { get; set; }
   }
}
