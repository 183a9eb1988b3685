/*
 * Declares three bool-returning delegate signatures for evaluating a HangerCondition, each pairing
 * the condition with a DesignFailureLog.ConditionFailure.
 */
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// Takes one construct and its top centre point, with no database or dimension data.
    /// </summary>
    internal delegate bool VerticalWebConditionEvaluationDelegate(HangerCondition hangerCondition, Point2D topCentre,
        EngineeredConstruct construct, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure) ;

    /// <summary>
    /// Takes the most inputs: database, dimension data, supporting construct and supported
    /// construct collection.
    /// </summary>
    internal delegate bool TopMountConditionEvaluationDelegate(HangerCondition hangerCondition, HangerDataManager database,
        HangerDimensionData hangerDimensionData, Point2D topCentre, EngineeredConstruct supportingConstruct, 
        EngineeredConstructCollection supportedConstucts, HangerDesignOptions options, 
        DesignFailureLog.ConditionFailure conditionFailure);

    /// <summary>
    /// Takes no geometry, only the condition and current ConnectionType.
    /// </summary>
    internal delegate bool UsageConditionEvaluationDelegate(HangerCondition hangerCondition,
        ConnectionType currentConnectionType, DesignFailureLog.ConditionFailure conditionFailure);
}
