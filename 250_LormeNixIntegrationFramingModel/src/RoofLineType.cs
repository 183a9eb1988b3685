namespace LormeNix.Integration.FramingModel
{
    public enum RoofLineType
    {
        /// <summary>
        /// HorizontalOverhang is the default value 0, so an unset field reads as it.
        /// </summary>
        HorizontalOverhang,
        RakedOverhang,
        Hip,
        Ridge,
        Valley,
        // Part 185's truss set lines: a gable end, and a flat line (an attic's eave).
        Gable,
        FlatLine,
    }
}
