using System;

namespace Lormenix.Design
{
    /// <summary>
    /// A design engine for single members: which members it designs, and the design of one.
    /// </summary>
    public interface IMemberDesignEngine
    {
        string Name { get; }

        Guid ProprietaryManufacturerKey { get; }

        bool DesignsSlopedMembers { get; }

        bool DesignsRolledMembers { get; }

        bool DesignsHorizontalMembers { get; }

        bool DesignsVerticalMembers { get; }

        bool DesignsHorizontalDimensionalMembers { get; }

        bool DesignsHorizontalIJoistMembers { get; }

        bool DesignsHorizontalRectangularEWPMembers { get; }

        bool DesignsVerticalDimensionalMembers { get; }

        bool DesignsVerticalIJoistMembers { get; }

        bool DesignsVerticalRectangularEWPMembers { get; }

        MemberDesignSolution DesignMember(IHorizontalMemberPayload payload);

        MemberDesignSolution DesignMember(IVerticalMemberPayload payload);
    }

    /// <summary>
    /// A design engine that shows the report of a designed member.
    /// </summary>
    public interface IMemberReportEngine
    {
        IMemberReportResult DisplayMemberReports(IHorizontalMemberPayload payload, IDesignSolution memberDesignSolution, IReportInformation reportInfo);

        IMemberReportResult DisplayMemberReports(IVerticalMemberPayload payload, IDesignSolution memberDesignSolution, IReportInformation reportInfo);
    }

    /// <summary>
    /// A report engine that shows the reports of several members at once.
    /// </summary>
    public interface IMemberReportEngineEx
    {
        IMemberReportResult DisplayMemberReportCollection(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<IMemberPayload, ReportDetails>> reportInformation);
    }

    public interface IMemberReportResult
    {
        bool Success { get; }
    }
}
