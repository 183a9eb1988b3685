namespace LormeNix.Integration.FramingModel.TrussType
{
    public enum FabricatedType
    {
        /// <summary>
        /// Unknown is set to -1 so the default 0 means Manufactured; FieldFramed follows as 1.
        /// </summary>
        Unknown = -1,
        Manufactured = 0,
        FieldFramed
    }

}
