using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a rough opening is, as its wall's dimensions and reports read it (a custom component's
    /// opening maps its settings' door and window to these, anything else to Custom).
    /// </summary>
    public enum OpeningType
    {
        Door,
        Window,
        Custom,
        WindowCollection,
        Radial,
        FlatRadial
    }

    /// <summary>
    /// The sides of a rough opening that its framing may hold back from.
    /// </summary>
    [Flags]
    public enum HoldbackDirection
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    /// <summary>
    /// A hole framed in a wood wall (an opening assembly's or a custom component's rough opening):
    /// its hole and extents in the wall's elevation, plan and bottom plate view, its kind and the
    /// sides it may hold back from. Written from its implementations and callers (part 204, the
    /// reports of part 186, the exports of parts 103 and 283).
    /// </summary>
    public interface IRoughOpening : IEntity
    {
        Polygon4 CalcAbsoluteOpeningHoleExtents(IWall parentWall);

        PolygonN CalcAbsoluteOpeningHolePolygon(IWall parentWall, bool accountForArch = false);

        Polygon4 CalcBottomPlateExtents(IWall parentWall, float yOffset);

        Polygon4 CalcOpeningElevProjExtents(bool elevation, IWall parentWall);

        PolygonN CalcOpeningElevProjPolygon(bool elevation, IWall parentWall);

        bool SheetThroughOpening();

        OpeningType Type { get; }

        HoldbackDirection ValidHoldbacks();
    }

    /// <summary>
    /// A wall component that holds rough openings (an opening assembly, a custom component, a
    /// subassembly).
    /// </summary>
    public interface IContainRoughOpenings
    {
        IList<IRoughOpening> ContainedRoughOpenings { get; }
    }
}
