using System;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>Angle constants (radians) of the frame geometry.</summary>
    public static class GeometricConstants
    {
        public const double HalfPI = Math.PI / 2.0;
        public const double ThreeHalfPI = 3.0 * Math.PI / 2.0;
        public const double TwoPI = 2.0 * Math.PI;
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>Default values of settings that dimension points read.</summary>
    public static class SettingConstants
    {
        /// <summary>The room height points shown when a dimension sets none: the interior height.</summary>
        public const int RoomHeightPointsDefault = (int)RoomHeightPoints.Interior;
    }
}
