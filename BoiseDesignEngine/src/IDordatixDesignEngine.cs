namespace BoiseDesignEngine.Interfaces
{
    /// <summary>
    /// A design engine that also designs whole floors (finite element systems).
    /// </summary>
    public interface IDordatixDesignEngine
    {
        IFEMSystemDesignResults DesignSystem(IFEMSystem femSystem, IProgressBarHandler progress);
    }
}
