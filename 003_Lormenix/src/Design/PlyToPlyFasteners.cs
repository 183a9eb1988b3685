using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace Lormenix.Design
{
    // The fasteners that join the plies of a multi-ply member, and what the single member design
    // engine (part 184) finds for each zone of the member: per fastener kind and maker, the rows,
    // spacing and quantity that carry the load passed from ply to ply.

    /// <summary>
    /// The makers of a ply-to-ply fastener; MATCH is the one the engine's own choice stands under.
    /// </summary>
    public enum PreferredManufacturer
    {
        MATCH,
        SIMPSON,
        TRUSJoist,
        FASTENMASTER,
        USP,
        // Part 087.
        LormeNix,
        // Part 204: the header fastener makers a wall's header settings offer (after LormeNix).
        PechMan = LormeNix + 1,
        Agro,
        Elco,
    }

    /// <summary>
    /// A ply-to-ply fastener of the catalogue: its name, kind, maker and size.
    /// </summary>
    public interface IFastener
    {
        string Name { get; }

        PreferredFastener TypeFastener { get; }

        PreferredManufacturer ManufacturerFastener { get; }

        float Diameter(LengthMeasurementUnit lengthUnit);

        float Length(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// One fastener's solution for a zone: rows at a spacing, the quantity in the zone, the load it
    /// carries there against its capacity, and its distances. Selected marks the one proposed.
    /// </summary>
    public sealed class FastenerResults
    {
        private float _spacing, _spacingPerpendicular, _endDistance, _edgeDistance, _transferLoad, _capacity;

        private FastenerResults()
        {
        }

        public IFastener Fastener { get; private set; }

        public int Rows { get; private set; }

        public FastenerPattern Pattern { get; private set; }

        public int Quantity { get; private set; }

        public float LoadDurationFactor { get; private set; }

        public bool Selected { get; set; }

        public float Spacing(LengthMeasurementUnit lengthUnit) { return _spacing.ConvertToExternal(lengthUnit); }

        public float SpacingPerpendicular(LengthMeasurementUnit lengthUnit) { return _spacingPerpendicular.ConvertToExternal(lengthUnit); }

        public float EndDistance(LengthMeasurementUnit lengthUnit) { return _endDistance.ConvertToExternal(lengthUnit); }

        public float EdgeDistance(LengthMeasurementUnit lengthUnit) { return _edgeDistance.ConvertToExternal(lengthUnit); }

        public float TransferLoad(LineLoadMeasurementUnit lineLoadUnit) { return _transferLoad.ConvertToExternal(lineLoadUnit); }

        public float Capacity(ForceMeasurementUnit forceUnit) { return _capacity.ConvertToExternal(forceUnit); }

        public static FastenerResults NewInstance(IFastener fastener, int rows, float spacing, LengthMeasurementUnit lengthUnit, FastenerPattern pattern, int quantity,
            float transferLoad, float loadDurationFactor, float capacity, float spacingPerpendicular, float endDistance, float edgeDistance,
            LineLoadMeasurementUnit lineLoadUnit, ForceMeasurementUnit forceUnit)
        {
            return new FastenerResults
            {
                Fastener = fastener,
                Rows = rows,
                Pattern = pattern,
                Quantity = quantity,
                LoadDurationFactor = loadDurationFactor,
                _spacing = spacing.ConvertToInternal(lengthUnit),
                _spacingPerpendicular = spacingPerpendicular.ConvertToInternal(lengthUnit),
                _endDistance = endDistance.ConvertToInternal(lengthUnit),
                _edgeDistance = edgeDistance.ConvertToInternal(lengthUnit),
                _transferLoad = transferLoad.ConvertToInternal(lineLoadUnit),
                _capacity = capacity.ConvertToInternal(forceUnit),
            };
        }
    }

    /// <summary>
    /// The fastener solutions of a zone, in the order found, under their kind and maker.
    /// </summary>
    public sealed class ConnectorResultsPerFastenerTypeCollection
    {
        private readonly List<KeyValuePair<KeyValuePair<PreferredFastener, PreferredManufacturer>, FastenerResults>> _results =
            new List<KeyValuePair<KeyValuePair<PreferredFastener, PreferredManufacturer>, FastenerResults>>();

        public IEnumerable<KeyValuePair<KeyValuePair<PreferredFastener, PreferredManufacturer>, FastenerResults>> ConnectorResults
        {
            get { return _results; }
        }

        public void AddPlyToPlySolutions(PreferredFastener fastenerType, PreferredManufacturer manufacturer, FastenerResults results)
        {
            _results.Add(new KeyValuePair<KeyValuePair<PreferredFastener, PreferredManufacturer>, FastenerResults>(
                new KeyValuePair<PreferredFastener, PreferredManufacturer>(fastenerType, manufacturer), results));
        }
    }
}
