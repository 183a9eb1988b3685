using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// This is a signature for function to evaluate a condition. If the condition is not satisfied, the condition failure records the reason the condition was not satisfied.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="material">The material as a string</param>
    /// <param name="conditionFailure">Failure condition</param>
    /// <returns>True if the condition is satisfied.</returns>
    internal delegate bool MaterialConditionEvaluationDelegate(HangerCondition hangerCondition, string material, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// Conditions supported by anti-split design.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="connection">The engineered connection</param>
    /// <param name="construct">The construct</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool AntiSplitDesignExtensionDelegate(HangerCondition hangerCondition, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate bearing area condition.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="construct">The construct</param>
    /// <param name="connectionCenter">The connection center</param>
    /// <param name="hangerDimensionData">The hanger dimension data</param>
    /// <param name="connectionType">The connection type</param>
    /// <param name="database">The hanger data manager</param>
    /// <param name="options">The design options</param>
    /// <param name="conditionFailure">The failure condition</param>
    /// <returns>True if the condition is satisfied.</returns>
    internal delegate bool BearingAreaConditionDelegate(HangerCondition hangerCondition, EngineeredConstruct construct, Point2D connectionCenter, HangerDimensionData hangerDimensionData, ConnectionType connectionType, HangerDataManager database, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate the construct depth.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="constructDepth">The depth</param>
    /// <param name="isSupporting">Indicates that the database being checked is in conjunction with supporting chord.</param>
    /// <param name="options">The design options</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    /// <returns>True if the condition is satisfied.</returns>
    internal delegate bool ConstructDepthConditionEvaluationDelegate(HangerCondition hangerCondition, float constructDepth, bool isSupporting, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a number of dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="depth">The depth</param>
    /// <param name="thickness">The thickness</param>
    /// <param name="slope">The slope</param>
    /// <param name="gauge">The gauge</param>
    /// <param name="skew">The skew</param>
    /// <param name="span">The span</param>
    /// <param name="isSteel">Indicates that the database being checked is a steel connector.</param>
    /// <param name="isSupporting">Indicates that the database being checked is in conjunction with supporting chord</param>
    /// <param name="checkMaxDepth">Indicates that maximum depth should be checked.</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool DimensionConditionEvaluationDelegate(HangerCondition hangerCondition, float depth, float thickness, float slope, float gauge, float skew, float span,
        bool isSupporting, bool isSteel, ConstructType constructType, bool checkMaxDepth, HangerDesignOptions otions, DesignFailureLog.ConditionFailure conditionFailure, bool usingReducedDepth, float alternateDepth = 0);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a Truss supporting vertex(es).
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool EVSetBackConditionEvaluationDelegate(HangerCondition hangerCondition, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of vertices against the minimum offset to member end.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool MinimumOffsetToMemberEndConditionDelegate(HangerCondition hangerCondition, HangerDimensionData hangerDimensionData, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a number of floor dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="depth">The depth</param>
    /// <param name="tolerance">The tolerance</param>
    /// <param name="conditionFailure">All condition Failures</param>
    /// <returns>True if there is no Failure</returns>
    internal delegate bool FloorConditionEvaluationDelegate(HangerCondition hangerCondition, float depth, float tolerance, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a Flush condition that considers the values of a number of Flush dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="depth">The depth</param>
    /// <param name="tolerance">The tolerance</param>
    /// <param name="conditionFailure">All condition Failures</param>
    /// <returns>True if there is no Failure</returns>
    internal delegate bool FlushConditionEvaluationDelegate(HangerCondition hangerCondition, float depth, float tolerance, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a number of dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="conditionFailure">The failure condition</param>
    internal delegate bool HangerConstructApplicationTypeConditionDelegate(HangerCondition hangerCondition, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a number of dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="conditionFailure">The failure condition</param>
    internal delegate bool IJoistSupportConditionEvaluationDelegate(HangerCondition hangerCondition, EngineeredConnection connection, 
        DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of notes.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="note">The note</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool NoteConditionEvaluationDelegate(HangerCondition hangerCondition, ref string note, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the number of trusses that are supported.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="numberOfSupportedTrusses">The number of supported trusses</param>
    internal delegate bool NumTrussRangeConditionEvaluationDelegate(HangerCondition hangerCondition, int numberOfSupportedTrusses, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a Offset condition that considers the values of a number of Offset dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="connection">The engineered connection</param>
    /// <param name="options">The design options</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool OffsetConditionEvaluationDelegate(HangerCondition hangerCondition, EngineeredConnection connection, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a condition that considers the values of a number of dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="platePolygons">The plate polygons</param>
    /// <param name="connectionCentrePoint">The connection centre point</param>
    /// <param name="hangerHeight">The hanger height</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    /// <returns>True if all conditions are satisfied</returns>
    internal delegate bool PlateConditionEvaluationDelegate(HangerCondition hangerCondition, List<Polygon2D> platePolygons, Point2D connectionCentrePoint, float hangerHeight,
        DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// Signature for a check that tests a hanger condition against a member's span, ply count and a
    /// tolerance, and returns true if the condition is satisfied. It follows the other checks here:
    /// the caller supplies the failure record, and the check writes the reason into it when the
    /// condition is not satisfied.
    /// </summary>
    internal delegate bool SpanConditionEvaluationDelegate(HangerCondition hangerCondition, float span, int ply, float tolerance, DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// This is a signature for function to evaluate a Strap length condition that considers the values of a number of Strap length dimensions.
    /// </summary>
    /// <param name="hangerCondition">The hanger condition</param>
    /// <param name="connection">The engineered connection</param>
    /// <param name="options">The design options</param>
    /// <param name="conditionFailure">The condition Failure message</param>
    internal delegate bool StrapLengthConditionEvaluationDelegate(HangerCondition hangerCondition, EngineeredConnection connection, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure);
}
