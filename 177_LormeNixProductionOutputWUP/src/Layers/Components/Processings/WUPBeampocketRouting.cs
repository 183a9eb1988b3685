/*
 * Emits a beam-pocket routing as two records: the pocket polygon with the trim type it was built
 * with, then a separate blocking-area routing made from a second polygon grown by
 * WUPBlockingAreaRouting.EXPANDED_VALUE. TranslateX shifts both parts along X together.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using System;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.Production.Output.WUP.Utilities;
    using LormeNix.ProductionShared.Geometry;

    public class WUPBeampocketRouting : WUPRouting
    {
        private PolygonN _beampocketPolygon;
        private WUPBlockingAreaRouting _blockingAreaRouting;

        public WUPBeampocketRouting(PolygonN beampocketPolygon, PolygonN beampocketBlockingPolygon, string trimType, double sheathingDepth, double zPosition)
            : base(trimType, sheathingDepth, zPosition)
        {
            this._beampocketPolygon = beampocketPolygon;
            // The blocking polygon always uses the 15 mm EXPANDED_VALUE here, not
            // HOLDOWN_EXPAND_VALUE, and shares the pocket's sheathing depth and Z position.
            this._blockingAreaRouting = new WUPBlockingAreaRouting(beampocketBlockingPolygon, sheathingDepth, zPosition, WUPBlockingAreaRouting.EXPANDED_VALUE);
        }

        public override void Write(WUPWriter writer)
        {
            WriteRectangularPolygon(writer, this._beampocketPolygon, this.Type);
            this._blockingAreaRouting.Write(writer);
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            this._beampocketPolygon = this._beampocketPolygon.Translation((float)xAmount, 0);
            this._blockingAreaRouting?.TranslateX(xAmount);
        }
    }
}
