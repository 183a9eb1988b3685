/*
 * Supplies the default lengths, heights and spacing and the tolerances used to build construct
 * geometry and to filter loads. Each value is written in feet, inches or pounds and converted to
 * internal units by UnitsAPI on every access, so callers always get internal units.
 */
using System;

using LormeNix.Foundation.Units;

namespace LormeNix.ConnectionDesign.Objects
{
    internal static class DesignValueFactory
    {
        internal static float DefaultLengthLinearMember
        {
            get { return UnitsAPI.ConvertToInternal(12f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultOffsetLinearMember
        {
            get { return UnitsAPI.ConvertToInternal(10f, LengthMeasurementUnit.Feet); }

        }

        internal static float DefaultLengthWall
        {
            get { return UnitsAPI.ConvertToInternal(8f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultWidthPost
        {
            get { return UnitsAPI.ConvertToInternal(1f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultHeightPost
        {
            get { return UnitsAPI.ConvertToInternal(4f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultHeightWall
        {
            get { return UnitsAPI.ConvertToInternal(6f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultHeightNailerSupport
        {
            get { return UnitsAPI.ConvertToInternal(4f, LengthMeasurementUnit.Feet); }
        }

        internal static float DefaultSpacing
        {
            get { return UnitsAPI.ConvertToInternal(2f, LengthMeasurementUnit.Feet); }
        }

        /// <summary>
        /// Rounds the overall depth to a whole internal unit, midpoints away from zero, then
        /// subtracts four inches converted to internal units.
        /// </summary>
        internal static float IJoistWebDepthDefault(float overallDepth)
        {
            return (float)System.Math.Round(overallDepth, MidpointRounding.AwayFromZero) - UnitsAPI.ConvertToInternal(4f, LengthMeasurementUnit.Inches);
        }

        internal static float ToleranceAngleRadians
        {
            // A tenth of a degree in radians, about 0.001745; RingCreationArgs snaps slopes this
            // close to 0 or to 90 degrees.
            get { return 0.1f * ((float)System.Math.PI / 180.0f); }
        }

        internal static float ToleranceDistance
        {
            // One sixty-fourth of an inch, the distance below which fixing depth and height count
            // as equal.
            get { return UnitsAPI.ConvertToInternal(0.015625f, LengthMeasurementUnit.Inches); }
        }

        internal static float ToleranceForce
        {
            // Half a pound; forces whose magnitude is at or below this are treated as no load.
            get { return UnitsAPI.ConvertToInternal(0.5f, ForceMeasurementUnit.Pounds); }
        }
    }
}
