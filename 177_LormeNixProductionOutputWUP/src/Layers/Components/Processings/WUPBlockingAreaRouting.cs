/*
 * Builds a routing of the fixed type "PSF" whose polygon is a base polygon grown outward by a
 * given gap, and writes it as one rectangular-polygon record. The expanded polygon can be replaced
 * through BlockingAreaPolygon after construction, and it is the polygon that both Write and
 * TranslateX use.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.Geometry;
    using LormeNix.Production.Output.WUP.Utilities;
    using System;

    public class WUPBlockingAreaRouting : WUPRouting
    {
        /// <summary>
        /// The two gaps are 15 mm and 38.1 mm, converted once to internal length units when the
        /// type loads; callers pick one and pass it as expandedGap.
        /// </summary>
        public static readonly float EXPANDED_VALUE = OutputUnits.GetInternalValue(15, LengthMeasurementUnit.Millimeter);
        public static readonly float HOLDOWN_EXPAND_VALUE = OutputUnits.GetInternalValue(38.1f, LengthMeasurementUnit.Millimeter);

        private const string BLOCKING_AREA_TYPE = "PSF";

        private PolygonN _blockingAreaPolygon;

        public WUPBlockingAreaRouting(PolygonN basePolygon, double sheathingDepth, double zPosition, float expandedGap)
            : base(BLOCKING_AREA_TYPE, sheathingDepth, zPosition)
        {
            basePolygon.Expand(expandedGap, out this._blockingAreaPolygon);
        }

        public PolygonN BlockingAreaPolygon
        {
            get
            {
                return this._blockingAreaPolygon;
            }

            set
            {
                this._blockingAreaPolygon = value;
            }
        }

        public override void Write(WUPWriter writer)
        {
            WriteRectangularPolygon(writer, this._blockingAreaPolygon, this.Type);
        }

        public override void TranslateX(double xAmount)
        {
            this._blockingAreaPolygon = this._blockingAreaPolygon.Translation((float)xAmount, 0);
        }
    }
}
