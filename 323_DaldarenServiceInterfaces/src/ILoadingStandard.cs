using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.LoadingDefinitions;
using Daldaren.Engineering;

// The loading standard of a job and the factory that makes one from the job's loading standard
// properties (parts 208 and 209 implement them; 054, 087, 134 and 204 call them). Written from
// their callers, with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Makes the loading standard for properties of its kind; answers null for any other, so the
    /// caller can try another factory.
    /// </summary>
    public interface ILoadingStandardFactory
    {
        bool ArePropertiesSupported(LoadingStandardProperties properties);

        ILoadingStandard CreateLoadingStandard(LoadingStandardProperties properties);
    }

    public interface ILoadingStandard
    {
        string DisplayName { get; }

        float PlanNorthAngle { get; }

        BuildingEnvelopeComposition BuildingEnvelopeCompositionForLoadApplication { get; }

        /// <summary>
        /// Null where the standard keeps no data on the members.
        /// </summary>
        IMembersLoadingStandardDataCalculator MembersLoadingStandardDataCalculator { get; }

        float CalculateLoadScalingFactor(IPlaneLoad pl, IBearing brg);

        Enum BuildingImportance { get; }

        void ModePropertiesUpdated(DisplayPropertiesBase dispProps);

        bool IsWindLoadingEnabled { get; }

        bool IsUserWindLoadingEnabled { get; }

        bool IsTornadoLoadingEnabled { get; }

        DisplayPropertiesBase CreateWindModeDisplayProperties();

        IPressureModeProperties WindModeProperties { get; }

        IEnumerable<WindZoneEntity> CreateWindZones(BuildingEnvelope buildingEnvelope);

        bool IsSnowLoadingEnabled { get; }

        DisplayPropertiesBase CreateSnowModeDisplayProperties();

        IPressureModeProperties SnowModeProperties { get; }

        IEnumerable<SnowZoneEntity> CreateSnowZones(BuildingEnvelope buildingEnvelope);

        LoadCaseAssembler LoadCaseAssembler { get; }
    }

    /// <summary>
    /// The pressure mode's current choice: the case kind shown, its wind direction and the height
    /// of the ground.
    /// </summary>
    public interface IPressureModeProperties
    {
        float GroundHeight { get; }

        IPressureCaseType PressureCaseType { get; }

        Direction WindDirection { get; }
    }

    /// <summary>
    /// How the building envelope is made up when loads are applied to it.
    /// </summary>
    public enum BuildingEnvelopeComposition
    {
        NotApplicable,
        HighrisePanelizedMWFs,
    }

    /// <summary>
    /// The data a loading standard keeps on a member (its code part, its factors).
    /// </summary>
    public interface IMembersLoadingStandardData
    {
    }

    /// <summary>
    /// Makes a member's loading standard data from the member and the end jacks bearing on it.
    /// </summary>
    public interface IMembersLoadingStandardDataCalculator
    {
        void CreateData(out IMembersLoadingStandardData data, IStructural member, IList<IStructural> endJacks);
    }
}
