namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Modelling values of a sheet material.
    /// </summary>
    public interface ISheetModelingProperties : IDesignValues
    {
        float RoofSpanRating { get; }

        float FloorSpanRating { get; }

        string GradeDesignation { get; }

        int GroupNumber { get; }

        string PanelGrade { get; }

        int BondClassification { get; }

        int GradeStressLevel { get; }

        int SandingStatus { get; }

        int EdgeType { get; }

        int WaterResistantFlag { get; }

        int TypeXFlag { get; }

        int FoilBackFlag { get; }

        int SagResistantFlag { get; }

        int ExteriorFlag { get; }

        int StretchWallBoardFlag { get; }

        int AbuseResistantFlag { get; }

        float ModeledThickness { get; }

        int PartiallySupportedPostLoadLimit { get; }
    }
}
