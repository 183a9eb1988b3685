/*
 * Contract for a member template: a marker, min and max extent on each axis, overall length, width
 * and height, writing through a WUPWriter, translation along one axis or all three, and
 * UpdateData, which takes a new reference LineSeg.
 */
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.Geometry;
using System;

namespace LormeNix.Production.Output.WUP.Layers.Components.Templates
{
    public interface IWUPTemplate
    {
        #region Properties

        String Marker { get; }
        Double MinX { get; }
        Double MaxX { get; }
        Double MinY { get; }
        Double MaxY { get; }
        Double MinZ { get; }
        Double MaxZ { get; }

        Double Length { get; }
        Double Width { get; }
        Double Height { get; }


        #endregion

        #region Component/Template methods

        void Write(WUPWriter writer);

        void TranslateX(Double xAmount);
        void TranslateY(Double yAmount);
        void TranslateZ(Double zAmount);
        void Translate(Double xAmount, Double yAmount, Double zAmount);

        void UpdateData(LineSeg newRefSegment);

        #endregion
    }
}
