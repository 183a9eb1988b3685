/*
 * Bearing symbols. None is -1 and Plate is 0, so Last takes 19, which equals the number of symbols
 * from Plate through HangerAndWall.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingSymbol
    {
        None = -1,
        Plate = 0,
        ConcreteWall,
        Hanger,
        Ledger,
        Header,
        ToeNail,
        Strut,
        SupportingFascia,
        Fascia,
        WalingPlate,
        VerticalWebHoldDown,
        UserWebHoldDown,
        SupportingWorkLine,
        HangerSide,
        SupportingFasciaSide,
        FasciaSide,
        PlateHorizontalSegment,
        Stud,
        HangerAndWall,
        Last,
    }
}
