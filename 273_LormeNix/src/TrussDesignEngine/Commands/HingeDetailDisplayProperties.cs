/*
 * Declares enums for dimension origin, diagonal web direction and heel type, and an interface
 * giving heel solve flags, heel types and slider lengths for each side.
 */
using System;

namespace LormeNix.TrussDesignEngine.Commands
{
    public enum HorizontalDimensionOriginEnum
    {
        V0,
        ThisLine,
        LeaveOriginUnchanged
    }

    public enum DiagonalWebInputDirection
    {
        ToTheLeft,
        ToTheRight
    }

    public enum DetailedHeelType
    {
        /// <summary>
        /// Heel types are numbered explicitly from 6101 to 6109, so default(DetailedHeelType) is 0,
        /// which names no member.
        /// </summary>
        Default = 6101,
        Wedge = 6102,
        TopMember = 6103,
        BottomMember = 6104,
        TopWeb = 6105,
        BottomWeb = 6106,
        EndWeb = 6107,
        EndOnly = 6108,
        VerticalWeb = 6109
    }

    public interface IHeelOptions
    {
        Boolean SolveLeftHeel { get; }
        Boolean SolveRightHeel { get; }
        DetailedHeelType LeftHeelType { get; }
        DetailedHeelType RightHeelType { get; }
        float LeftSliderLength { get; }
        float RightSliderLength { get; }
    }
}
