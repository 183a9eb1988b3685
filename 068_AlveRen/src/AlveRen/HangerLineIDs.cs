// The lines (display switches) of a hanger connector's drawing, which part 186's floor panel
// report switches (family Connector): written from that caller, with only the lines it names.
// Each value is the line's switch bit, so each enumeration counts from 0.
namespace AlveRen
{
    /// <summary>The lines a hanger is drawn with: its fasteners, outline and faces, and its labels.</summary>
    public enum HangerLineIDs
    {
        Nails,
        Bolts,
        Screws,
        Label,
        PartNumber,
        LabelLeader,
        Outline,
        Sides,
        Seat,
        Flange,
        Face,
        Tag,
        Quantity,
        Description,
        Callout,
        Note
    }

    /// <summary>The switches a hanger's drawing is shown by: geometry (outlines, details, hidden lines, faces, fasteners) and labels (descriptions, notes, quantities, part numbers, callouts).</summary>
    public enum HangerSwitchID
    {
        Geometry,
        Outlines,
        Details,
        Hidden,
        Faces,
        Fasteners,
        Labels,
        Descriptions,
        Notes,
        Quantities,
        PartNumbers,
        Callouts
    }
}
