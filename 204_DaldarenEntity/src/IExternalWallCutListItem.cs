using System;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// An entity another program puts in a wall that goes into the wall's cut list as one member: the
    /// wall reads its kind, reduction and orientation by their display names, and its size, material
    /// and label line.
    /// </summary>
    public interface IExternalWallCutListItem
    {
        Guid IDOfMember { get; }

        string TypeOfMember { get; }

        string ReductionOfMember { get; }

        string OrientationOfMember { get; }

        float LengthOfMember { get; }

        float WidthOfMember { get; }

        float DepthOfMember { get; }

        string MaterialNameOfMember { get; }

        LineSeg LabelLineSegmentOfMember { get; }
    }
}
