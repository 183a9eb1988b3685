using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IScabConnection
    {
        Vector2 CentroidPoint { get; }
        double ConnectionSpacing { get; }
        ConnectorType Connector { get; }
        double Diameter { get; }
        int JointId { get; }
        int NumberConnectionInRow { get; }
        int NumberRows { get; }
        IList<Vector2> Points { get; }
        double RowSpacing { get; }
    }
}
