using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A load spread over a plane: its corners, their intensities, its load case and where it came
    /// from (parts 066, 208, 209).
    /// </summary>
    public interface IPlaneLoad
    {
        LoadOrigin Origin { get; }

        LoadCaseComponent LoadCaseComponent { get; }

        Point3DArray LoadPositions { get; }

        ArrayList LoadIntensities { get; }
    }
}
