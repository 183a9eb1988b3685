/*
 * Defines a connector-selection problem. Everything is settable except SupportedMembers, which is
 * get-only, so callers add to the list rather than replace it.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IInputDesignProblem
    {
        ISupportingMember SupportingMember { get; set; }
        ConnectorType Type { get; set; }
        IList<ISupportedMember> SupportedMembers { get; }
        DesignMethodology DesignMethodology { get; set; }
        ConnectorGroup ConnectorGroup { get; set; }
        Region Region { get; set; }
        bool ReportFailedSolutions { get; set; }

        ConnectorOption ConnectorOption { get; set; }
        Single RequiredSeatLength { get; set; }
        Single RequiredSeatLengthWithWebStiffeners { get; set; }

        IEnumerable<IMaterial> MaterialList { get; set; }

        String TraceFileName { get; set; }
    }
}
