/*
 * Contract for a member placed in CDT output: each size and bounding coordinate on X, Y and Z is
 * offered both as a CDTValue and as a plain double, and a member can write itself through a
 * CDTWriter and be shifted along Y with a scheme supplied for the move.
 */
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;


namespace LormeNix.Production.Output.Sections.Members
{
    public interface ICDTMember
    {
        CDTValue LengthValue { get;  }
        double Length { get;  }
        CDTValue WidthValue { get;  }
        double Width { get;  }
        CDTValue ThicknessValue { get;  }
        double Thickness { get;  }
        CDTValue MinXValue { get; }
        double MinX { get; }
        double MaxX { get; }
        CDTValue MaxXValue { get; }
        CDTValue MinYValue { get; }
        double MinY { get; }
        double MaxY { get; }
        CDTValue MaxYValue { get; }
        CDTValue MinZValue { get; }
        double MinZ { get; }
        double MaxZ { get; }
        CDTValue MaxZValue { get; }

        void Write(CDTWriter writer);
        void ShiftY(double shiftValue, CDTScheme scheme);
    }
}
