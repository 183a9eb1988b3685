namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// This is an interface that gets passed into some constructors for the Hanger Option Dialog.  It allows the developer to override Design results and allow the use to manually enter data.
    /// </summary>
    public interface IHangerDesignOptions
    {
        /// <summary>
        /// This Needs to be a Read and Write Property
        /// </summary>
        bool AllowValidateEngineeredLoadForceValues { get; set; }
    }
}
