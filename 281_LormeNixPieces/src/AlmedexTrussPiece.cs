using System;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
    [Serializable]
    public enum SquareCut
    {
        Unknown,
        Failed,
        Success
    };

    [Serializable]
    public enum HangerPosition
    {
        None = -1,
        FrontFace = 0,
        BackFace = 1,
        TopEdge = 2,
        BottomEdge = 3
    }

    [Serializable]
    public enum TrussVertDir
    {
        None = -1,
        Up = 0,
        Down = 1
    }

    [Serializable]
    public enum TrussHorzDir
    {
        None = -1,
        Front = 0,
        Back = 1,
        // Read by part 280's carried truss and hanger part.
        Left = 2,
        Right = 3
    }

    public enum ChordLocation
    {
        NotSet = -1,
        BottomChord,
        TopChord,
        TopAndBottomChord,
        WalingPlate
    }

    /// <summary>
    /// Last must stay the final member so code can use it as the count bound when new positions are
    /// added.
    /// </summary>
    [Serializable]
    public enum TrussPosition
    {
        None = 0,
        Butt = 1,
        Top = 2,
        Bottom = 3,
        Cross = 4,
        Side = 5,
        Dummy = 6,
        // Read by part 280's carried truss.
        LeftOriginApprox = 7,
        RightOriginApprox = 8,
        /* provide future modification this must be the last in this enumeration */
        Last = 9
    }

    [Serializable]
    public enum TrussSkew
    {
        None = -1,
        Left = 0,
        Right = 1,
        Both = 2
    };
}
