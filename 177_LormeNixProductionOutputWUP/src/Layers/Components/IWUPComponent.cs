/*
 * Contract for a placed member: a marker string, its min and max extent on X, Y and Z, the output
 * record it was built from, moves along one axis or all three at once, and writing itself to a
 * WUPWriter. The extents are read-only, so position changes go through the Translate methods.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.WUP.Layers.Components
{
    public interface IWUPComponent
    {
        #region Properties

        String Marker { get; }
        Double MinX { get; }
        Double MaxX { get; }
        Double MinY { get; }
        Double MaxY { get; }
        Double MinZ { get; }
        Double MaxZ { get; }

        IOutputMemberRecord BaseRecord { get; }

        #endregion

        #region IWUPComponent methods

        void TranslateX(Double xAmount);
        void TranslateY(Double yAmount);
        void TranslateZ(Double zAmount);
        void Translate(Double xAmount, Double yAmount, Double zAmount);
        void Write(WUPWriter writer);

        #endregion
    }
}
