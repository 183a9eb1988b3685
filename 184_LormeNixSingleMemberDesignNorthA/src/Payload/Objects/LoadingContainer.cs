using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload.Objects
{
    /// <summary>
    /// The loads of a member held apart from its payload: on its main and alternate axes, axial,
    /// and the spacing they were given for.
    /// </summary>
    public class LoadingContainer : ILoadingContainer
    {
        private readonly List<IConcentratedLoad> concentratedLoads;
        private readonly List<IDistributedLoad> distributedLoads;
        private readonly List<IAxialLoad> axialLoads;
        private readonly List<IConcentratedLoad> alternateAxisConcentratedLoads;
        private readonly List<IDistributedLoad> alternateAxisDistributedLoads;
        private readonly float defaultSpacing;

        public LoadingContainer(IEnumerable<IConcentratedLoad> concentratedLoads, IEnumerable<IDistributedLoad> distributedLoads, IEnumerable<IAxialLoad> axialLoads,
            IEnumerable<IConcentratedLoad> alternateAxisConcentratedLoads, IEnumerable<IDistributedLoad> alternateAxisDistributedLoads, float defaultSpacing, LengthMeasurementUnit lengthUnit)
        {
            this.concentratedLoads = concentratedLoads.ToList();
            this.distributedLoads = distributedLoads.ToList();
            this.axialLoads = axialLoads.ToList();
            this.alternateAxisConcentratedLoads = alternateAxisConcentratedLoads.ToList();
            this.alternateAxisDistributedLoads = alternateAxisDistributedLoads.ToList();
            this.defaultSpacing = defaultSpacing.ConvertToInternal(lengthUnit);
        }

        /// <summary>
        /// A member's loads over its horizontal length (feet) alone: the concentrated loads on it,
        /// the distributed loads cut to it.
        /// </summary>
        public LoadingContainer(ILoadingContainer loads, float horizontalLength)
            : this(loads.GetConcentratedLoads().Where(load => load.Location(LengthMeasurementUnit.Feet) <= horizontalLength),
                  loads.GetDistributedLoads().Where(load => load.Start(LengthMeasurementUnit.Feet) < horizontalLength).Select(load => (IDistributedLoad)new DistributedLoad(load, horizontalLength)),
                  loads.GetAxialLoads(), loads.GetAlternateAxisConcentratedLoads(), loads.GetAlternateAxisDistributedLoads(),
                  loads.DefaultSpacing(LengthMeasurementUnit.Feet), LengthMeasurementUnit.Feet)
        {
        }

        public IEnumerable<IConcentratedLoad> GetConcentratedLoads() { return concentratedLoads; }

        public IEnumerable<IDistributedLoad> GetDistributedLoads() { return distributedLoads; }

        public IEnumerable<IConcentratedLoad> GetAlternateAxisConcentratedLoads() { return alternateAxisConcentratedLoads; }

        public IEnumerable<IDistributedLoad> GetAlternateAxisDistributedLoads() { return alternateAxisDistributedLoads; }

        public IEnumerable<IAxialLoad> GetAxialLoads() { return axialLoads; }

        public float DefaultSpacing(LengthMeasurementUnit lengthUnit) { return defaultSpacing.ConvertToExternal(lengthUnit); }
    }

    /// <summary>
    /// A copy of a concentrated load, its values kept in internal units.
    /// </summary>
    public class ConcentratedLoad : IConcentratedLoad
    {
        private readonly float location;
        private readonly float magnitude;

        public ConcentratedLoad(IConcentratedLoad load)
        {
            LoadType = load.LoadType;
            LoadApplication = load.LoadApplication;
            Source = load.Source;
            SourceID = load.SourceID;
            UserLoadNote = load.UserLoadNote;
            Origin = load.Origin;
            Direction = load.Direction;
            LoadSourceType = load.LoadSourceType;
            location = load.Location(LengthMeasurementUnit.Feet).ConvertToInternal(LengthMeasurementUnit.Feet);
            magnitude = load.Magnitude(ForceMeasurementUnit.Pounds).ConvertToInternal(ForceMeasurementUnit.Pounds);
        }

        public LoadType LoadType { get; private set; }

        public LoadApplication LoadApplication { get; private set; }

        public string Source { get; private set; }

        public string SourceID { get; private set; }

        public string UserLoadNote { get; private set; }

        public LoadOriginType Origin { get; private set; }

        public LoadApplicationDirection Direction { get; private set; }

        public string LoadSourceType { get; private set; }

        public float Location(LengthMeasurementUnit lengthUnit) { return location.ConvertToExternal(lengthUnit); }

        public float Magnitude(ForceMeasurementUnit forceUnit) { return magnitude.ConvertToExternal(forceUnit); }
    }

    /// <summary>
    /// A copy of a distributed load (cut off at an end where one is given), its values kept in
    /// feet and pounds per foot; a cut load keeps its linear variation.
    /// </summary>
    public class DistributedLoad : IDistributedLoad
    {
        private readonly float start, end, startMagnitude, endMagnitude;

        public DistributedLoad(IDistributedLoad load)
            : this(load, float.MaxValue)
        {
        }

        public DistributedLoad(IDistributedLoad load, float cutOffEnd)
        {
            LoadType = load.LoadType;
            LoadApplication = load.LoadApplication;
            Source = load.Source;
            SourceID = load.SourceID;
            UserLoadNote = load.UserLoadNote;
            Origin = load.Origin;
            Direction = load.Direction;
            start = load.Start(LengthMeasurementUnit.Feet);
            float loadEnd = load.End(LengthMeasurementUnit.Feet);
            startMagnitude = load.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);
            float loadEndMagnitude = load.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);
            end = System.Math.Min(loadEnd, cutOffEnd);
            endMagnitude = loadEnd > start ? startMagnitude + (loadEndMagnitude - startMagnitude) * (end - start) / (loadEnd - start) : loadEndMagnitude;
        }

        public LoadType LoadType { get; private set; }

        public LoadApplication LoadApplication { get; private set; }

        public string Source { get; private set; }

        public string SourceID { get; private set; }

        public string UserLoadNote { get; private set; }

        public LoadOriginType Origin { get; private set; }

        public LoadApplicationDirection Direction { get; private set; }

        public float Start(LengthMeasurementUnit lengthUnit) { return UnitsAPI.Convert(start, LengthMeasurementUnit.Feet, lengthUnit); }

        public float End(LengthMeasurementUnit lengthUnit) { return UnitsAPI.Convert(end, LengthMeasurementUnit.Feet, lengthUnit); }

        public float StartMagnitude(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit) { return PerLength(startMagnitude, forceUnit, lengthUnit); }

        public float EndMagnitude(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit) { return PerLength(endMagnitude, forceUnit, lengthUnit); }

        private static float PerLength(float poundsPerFoot, ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit)
        {
            return UnitsAPI.Convert(poundsPerFoot, ForceMeasurementUnit.Pounds, forceUnit) / UnitsAPI.Convert(1f, LengthMeasurementUnit.Feet, lengthUnit);
        }
    }
}
