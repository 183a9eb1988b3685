using System;
using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;

// What part 087's non-modelled solids (and part 204's header) call on their member problem, its
// supports and the user loads shown in their elevation view: written from those callers, with only
// the members they call.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblem
    {
        /// <summary>
        /// Marks the problem as modelled (its analysis is up to date) or not; a change to its loads
        /// or supports marks it not modelled, so that the next design rebuilds it.
        /// </summary>
        void SetStatusToModeled(bool modeled);

        /// <summary>
        /// Takes off every load that the source (a user load) put on the member.
        /// </summary>
        void ClearLoadsByLoadSourceID(Guid loadSourceID);

        MessageCollection GetMessages(Severity severity);

        void AddMessage(IMessage message);

        void RemoveMessage(IMessage message);

        void ResetMessages(Severity severity);

        int GetSupportCount();

        void AddSupport(IMemberConnectionBase support);

        /// <summary>
        /// Orders the supports along the member (by their begin point).
        /// </summary>
        void SortAndSetSupports();

        /// <summary>
        /// Sets how the member is held at each support: the end supports pinned, those between
        /// them rollers.
        /// </summary>
        void SetBearingFixities();

        /// <summary>
        /// The problem written out as an XML document (for the engineering trace).
        /// </summary>
        System.Xml.XmlDocument CreateXmlDocument();

        /// <summary>
        /// The report tables of the problem's design, under the report id.
        /// </summary>
        ReportTableCollection SetupReportTables(string id, IMemberReportArgs memberReportArgs);
    }

    public partial interface IMemberProblemSolid
    {
        /// <summary>
        /// The design of the product the member is set to (its material and plies), or null when
        /// it has not been designed.
        /// </summary>
        Lormenix.Design.IProductDesignSolution FindSelectedProductDesignSolution();

        /// <summary>
        /// The member that governs the problem's design when the problem stands for several
        /// members (a truss sub component of a built-up member), or null when there is none.
        /// </summary>
        IExposesMemberProblemSolid GetCriticalMember();
    }

    public partial interface IMemberProblemHorizontalSolid
    {
        /// <summary>
        /// Whether the member is braced sideways along its length (decking on top).
        /// </summary>
        bool LaterallyRestrained { get; }

        /// <summary>
        /// Whether a support of the member hangs it (a hanger, not a bearing under it).
        /// </summary>
        bool HangerConditionExists();

        /// <summary>
        /// Adds the load cut to the member's length.
        /// </summary>
        void AdjustAndAddLoad(IDistLoad load);

        /// <summary>
        /// The design support that the member connection stands for, with the nodes the analysis
        /// holds the member at; null when the connection does not lie on the member.
        /// </summary>
        LormeNix.Support.ISupport CreateSupportWithAnalysisNodesFromMemberConnection(IMemberConnection connection, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, Guid manufacturerId, bool debugDump);

        void RemoveSupport(IMemberConnectionBase support);
    }

    public partial interface ILineLoadEx
    {
        /// <summary>
        /// The load supports the load sits on (line supports: where along each supporter it lies).
        /// </summary>
        IEnumerable<ILineLoadSupport> LoadSupports { get; }

        /// <summary>
        /// The load's line in plan.
        /// </summary>
        LineSeg LineLoadLineSeg { get; }
    }

    public partial interface IPointLoadEx
    {
        /// <summary>The load supports the point load sits on.</summary>
        IEnumerable<IPointLoadSupport> LoadSupports { get; }
    }
}

namespace Daldaren.Engineering
{
    public partial interface IMemberConnection
    {
        /// <summary>
        /// The face of the member the connection touches.
        /// </summary>
        ContactFaceType ConnectingFaceType { get; }

        /// <summary>
        /// The begin and end of the connection together with the supports combined with it.
        /// </summary>
        FPoint CombinedBegPoint { get; }

        FPoint CombinedEndPoint { get; }

        void SetBegPoint(FPoint point);

        void SetEndPoint(FPoint point);

        /// <summary>
        /// The length along the member that the connection bears on.
        /// </summary>
        float BearingLength { get; }

        /// <summary>
        /// Whether the member hangs at the connection.
        /// </summary>
        bool HangerCondition { get; set; }
    }

    /// <summary>
    /// A support placed by hand on a solid that is linked to no supporting entity (part 087): its
    /// settings and the connector that may hang the solid there.
    /// </summary>
    public interface IUnlinkedSolidMemberConnection : IMemberConnection
    {
        /// <summary>
        /// The support's settings (part 087's UnlinkedSolidSupportProperties).
        /// </summary>
        object Properties { get; }

        IConnectorGeom ConnectorGeom { get; }
    }

    /// <summary>
    /// What an unlinked support's strength is checked for.
    /// </summary>
    public enum UnlinkedSolidSupportStrengthType
    {
        Bending,
    }
}
