using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// A brace wall line (lateral line) of a level and the results of its bracing checks, which no
// part holds: written from the bracing-check report's calls (part 186).
namespace Daldaren.Entity
{
    /// <summary>
    /// A brace wall line: a segment on a level, its bracing inputs and, once checked, the results
    /// of its structure checks (null until the line is checked).
    /// </summary>
    [Serializable]
    public class LateralLine : EntityBase
    {
        public string Name { get; set; }

        public override string EntityName => Name;

        public override string EntityTypeName => nameof(LateralLine);

        public LineSeg Segment { get; set; }

        public LateralLineProperties Properties { get; } = new LateralLineProperties();

        public ILateralLineStructureCheckInfo StructureCheckInfo { get; set; }
    }

    /// <summary>
    /// What a brace wall line stands on.
    /// </summary>
    public enum LateralLineSupportCondition
    {
        Foundation,
        Floor,
    }

    /// <summary>
    /// The inputs of a brace wall line's bracing analysis.
    /// </summary>
    [Serializable]
    public class LateralLineProperties
    {
        public LateralLineSupportCondition SupportCondition { get; set; }

        public float RoofEaveToRidgeHeight { get; set; }

        public float WallDeadLoad { get; set; }

        public float RoofCeilingDeadLoad { get; set; }

        public bool CrippleWalls { get; set; }

        public bool StoneOrMasonryVeneer { get; set; }
    }

    /// <summary>
    /// A braced panel on a brace wall line as the checks report it.
    /// </summary>
    public interface ILateralLineStructureCheckPanelInfo
    {
        string PanelLabel { get; }

        string BracingType { get; }

        float PanelLength { get; }

        float PanelHeight { get; }
    }

    /// <summary>
    /// The spacing between two neighbouring braced panels and the most it may be.
    /// </summary>
    public interface ILateralLinePanelSpacingInfo
    {
        bool PassedCheck { get; }

        float DistanceBetweenPanels { get; }

        float MaxDistanceBetweenPanels { get; }

        ILateralLineStructureCheckPanelInfo PanelA { get; }

        ILateralLineStructureCheckPanelInfo PanelB { get; }
    }

    /// <summary>
    /// The results of a brace wall line's checks: line spacing, end distance, panel spacing,
    /// bracing length and bracing method variation, with the line's braced panels.
    /// </summary>
    public interface ILateralLineStructureCheckInfo
    {
        string ErrorMessageLineSpacing { get; }
        bool WasLineSpacingCheckRun { get; }
        bool PassedLineSpacing { get; }
        float ActualLineSpacing { get; }
        float RequiredLineSpacing { get; }
        string WorstCaseLineSpacingLineName { get; }

        string ErrorMessageEndDistance { get; }
        bool WasEndDistanceCheckRun { get; }
        bool PassedEndDistance { get; }
        float RequiredEndDistanceMax { get; }
        float ActualEndDistanceLeft { get; }
        float ActualEndDistanceRight { get; }
        bool EndDistanceCombineEnds { get; }
        ILateralLineStructureCheckPanelInfo EndDistanceStartPanel { get; }
        ILateralLineStructureCheckPanelInfo EndDistanceEndPanel { get; }

        string ErrorMessagePanelSpacing { get; }
        bool WasPanelSpacingCheckRun { get; }
        bool PassedPanelSpacing { get; }
        ILateralLinePanelSpacingInfo PanelSpacingWorstCase { get; }
        IEnumerable<ILateralLinePanelSpacingInfo> PanelSpacingFailedCases { get; }

        string ErrorMessageBracingLength { get; }
        float ActualBracingLength { get; }
        float RequiredBracingLength { get; }
        bool PassedBracingLength { get; }
        bool WasBracingLengthCheckRun { get; }
        bool BracingLengthFailedSeismicChecks { get; }
        bool BracingLengthFailedWindChecks { get; }

        string ErrorMessageBracingMethodVariation { get; }
        bool PassedBracingMethod { get; }
        bool WasBracingMethodCheckRun { get; }
        IList<string> BracingMethodVariations { get; }

        IEnumerable<ILateralLineStructureCheckPanelInfo> PanelInfo { get; }
    }
}
