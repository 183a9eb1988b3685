using System.Collections.Generic;

namespace BoiseDesignEngine.Interfaces
{
    /// <summary>
    /// A wall as the framer hands it to a design engine: its plates, studs and openings, with the
    /// features the engine checks for.
    /// </summary>
    public interface IWallGeometry
    {
        string Label { get; }

        string GUID { get; }

        double OnCenterSpacing { get; }

        IWallMember CommonStud { get; }

        IEnumerable<IWallPlate> Plates { get; }

        IEnumerable<IWallOpening> Openings { get; }

        IReadOnlyCollection<object> BeamPockets { get; }

        IReadOnlyCollection<object> Junctions { get; }

        object LeftCorner { get; }

        object RightCorner { get; }
    }

    /// <summary>
    /// A top or bottom plate, ending at Distance along the wall.
    /// </summary>
    public interface IWallPlate
    {
        PlateLocation Location { get; }

        PlateSize Size { get; }

        string Material { get; }

        double Distance { get; }

        double StartHeight { get; }

        double EndHeight { get; }
    }

    public enum PlateLocation
    {
        Top,
        Bottom,
    }

    public enum PlateSize
    {
        SizeNominal4x2,
        SizeNominal6x2,
        SizeNominal8x2,
    }

    /// <summary>
    /// An opening of a wall with its header, jack and king studs.
    /// </summary>
    public interface IWallOpening
    {
        OpeningType Type { get; }

        HeaderPosition HeaderPosition { get; }

        double Distance { get; }

        double Elevation { get; }

        double Width { get; }

        double StartHeight { get; }

        double EndHeight { get; }

        IWallMember Header { get; }

        IWallMember Jack { get; }

        IWallMember King { get; }
    }

    public enum OpeningType
    {
        Window,
        BrickLedge,
    }

    public enum HeaderPosition
    {
        InPlane,
        OutofPlane,
    }

    /// <summary>
    /// A stud, header or jack of a wall, by its product.
    /// </summary>
    public interface IWallMember
    {
        string GUID { get; }

        IWallProduct Product { get; }
    }

    public interface IWallProduct
    {
        int MaterialID { get; }

        bool IsRotated { get; }

        int Plies { get; }
    }
}
