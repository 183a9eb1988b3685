using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;

// The member problem: a member of the model as the analysis sees it, in member-local coordinates
// (x along the member from its start, y up), with its loads, supports and the reactions the
// analysis finds. Written from part 107's calls, with only the members it calls.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblem : IMemberProblemBase
    {
        /// <summary>
        /// The entity the problem is made for.
        /// </summary>
        IEntity Parent { get; }

        Guid ParentID { get; }

        string Label { get; }

        string DesignTag { get; }

        string CurrentLevelName { get; }

        MemberProblemType TypeOfMember { get; }

        int Ply { get; }

        float CutLength { get; }

        /// <summary>
        /// The member's outline in member-local coordinates, bottom corners first.
        /// </summary>
        Polygon4 Center2DPoly { get; set; }

        /// <summary>
        /// Whether the analyzer solves the member; otherwise its loads pass straight to its
        /// supports.
        /// </summary>
        bool IsAnalyzerMember { get; }

        bool IsSetForDesign { get; }

        /// <summary>
        /// The data the job's loading standard keeps on the member (part 134 sets it, part 209 reads it).
        /// </summary>
        IMembersLoadingStandardData MembersLoadingStandardData { get; set; }

        ProblemStatus Status { get; }

        void SetStatus(ProblemStatus status);

        IDistLoad[] GetLoads();

        void AddLoad(IDistLoad load);

        void ClearLoadsByOriginType(LoadOrigin origin);

        IMemberConnectionBase[] GetSupports();

        ContactSurfaceCollection GetCutContactSurfaces();

        /// <summary>
        /// The nodes the analysis supports the member at; supports close together come back
        /// combined, and those are listed in combinedNodes.
        /// </summary>
        ISupportNode[] DetermineAnalysisNodes(bool outputToTrace, out ArrayList combinedNodes, float maximumAllowableSmoothableLoad);

        void UpdateAnalysisNodeToSupportLocation(ISupportNode[] nodes);

        IMemberConnection GetMemberConnectionBySupportNode(ISupportNode node);

        void ClearAnalysisReactions();

        void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid);

        void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID);

        void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid);

        void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID);
    }

    /// <summary>
    /// The member problem of a truss.
    /// </summary>
    public partial interface IMemberProblemTruss : IMemberProblem
    {
        ITrussDesignData TrussDesignData { get; }

        /// <summary>
        /// The truss's offset from its profile's origin.
        /// </summary>
        FPoint MessyOffset { get; }

        /// <summary>
        /// The top chord's profile, extended to the truss's ends.
        /// </summary>
        FPoint[] ExtendedTCProfile { get; }

        /// <summary>
        /// How far the truss's top chord runs on past its first and its last chord plane (part 202's
        /// extension bevels).
        /// </summary>
        float LeftExtension { get; }

        float RightExtension { get; }

        /// <summary>
        /// The offset the truss design engine gives the truss's profile, or null when it gives none.
        /// </summary>
        FPoint MessyOffsetFromTDE();

        /// <summary>
        /// Where the truss stands in its design (part 006 reads it of a floor truss).
        /// </summary>
        TrussDesignStates TrussDesignState { get; }
    }

    /// <summary>
    /// The member problem of a truss made by the program's roof framing: its stored design
    /// reactions and its profile for the analyzer.
    /// </summary>
    public partial interface IMemberProblemTrussEx : IMemberProblemTruss
    {
        TrussBuildType BuildType { get; }

        IDesignReaction[] DesignReactions { get; }

        List<string> GetOFSAnalyzerProfile(bool outputToTrace);

        /// <summary>
        /// The top chord's and the bottom chord's points in the truss's elevation, from its start
        /// to its end (a truss header keeps them as its wall moves it).
        /// </summary>
        FPointArray TCPointsCollection { get; }

        FPointArray BCPointsCollection { get; }

        /// <summary>
        /// Draws the truss's supports into its elevation.
        /// </summary>
        void DrawTrussSupports(Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp, DrawingBufferArgs args);
    }

    /// <summary>
    /// The member problem of a wall.
    /// </summary>
    public partial interface IMemberProblemWall : IMemberProblem
    {
    }

    /// <summary>
    /// The member problem of a solid member lying flat (a beam, a joist).
    /// </summary>
    public partial interface IMemberProblemHorizontalSolid : IMemberProblem
    {
        /// <summary>
        /// Whether supports carry the member along its whole length.
        /// </summary>
        bool MemberFullySupported();
    }

    /// <summary>
    /// An entity that holds the member problem of a truss.
    /// </summary>
    public partial interface IExposesMemberProblemTruss
    {
        /// <summary>
        /// How the program built the truss (part 215's plan view indicators are drawn for a floor
        /// truss only).
        /// </summary>
        TrussBuildType BuildType { get; }

        /// <summary>
        /// The truss's span.
        /// </summary>
        float Span { get; }

        /// <summary>
        /// Whether the truss is the parent of a truss set (the truss that its set's members are
        /// made from); part 185 leaves set parents out when it counts trusses of one name. The
        /// roof truss, the wall's truss header and the outlooker truss have it.
        /// </summary>
        bool IsParentTrussInSet { get; }

        /// <summary>
        /// The masks its lines are coloured and switched by in the view (false: the truss's own).
        /// </summary>
        bool GetColorMask(Daldaren.Shared.ViewType viewType, out Daldaren.Shared.Mask colorMask);

        bool GetSwitchMask(Daldaren.Shared.ViewType viewType, out Daldaren.Shared.Mask switchMask);

        /// <summary>
        /// Whether its supports are drawn in its elevation.
        /// </summary>
        bool ShouldElevationSupportsBeDrawn { get; }

        /// <summary>
        /// How far its labels move from those of the master truss it is a variant of.
        /// </summary>
        float LabelingVariantOffset(IExposesMemberProblemTruss masterTruss);

        /// <summary>
        /// The truss's kind and ends as engineering reads them: stacked rafter, valley, jack type,
        /// truss type, heel types and heights (the heel types are eHeelType values), and its width.
        /// </summary>
        bool IsStackedRafter { get; }

        bool IsValley { get; }

        int JackType { get; }

        int TrussType { get; }

        int LeftHeelType { get; }

        int RightHeelType { get; }

        float LeftHeelHeight { get; }

        float RightHeelHeight { get; }

        float TrussWidth { get; }
    }
}
