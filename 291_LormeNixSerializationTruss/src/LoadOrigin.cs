namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Indicates where a load origin
    /// </summary>
    public enum LoadOrigin
    {
        /// <summary>
        /// System is 0 and so is the default origin.
        /// </summary>
        System = 0,
        UserInput,
        Transfer,
        SelfWeight,
    }
}
