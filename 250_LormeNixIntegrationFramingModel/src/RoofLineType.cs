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
    }
}
