namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The kinds of a connector plate; the values are those of the catalogue's PlateKinds. Hinge,
    /// FieldHinge, DoubleHinge and SideStep are the names the plate classes use for the hinge kinds.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    [System.Flags]
    public enum PlateKindsEnum
    {
        Regular = 0x1,
        NailOn = 0x2,
        TPlate = 0x4,
        HingePlate = 0x8,
        FieldHingePlate = 0x10,
        DoubleHingePlate = 0x20,
        SideStepHingePlate = 0x40,
        NailOnSideStepPlate = 0x80,
        BeveledPlate = 0x100,
        MoistureBarrierPlate = 0x200,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        PleienL = 0x400,
    }
}
