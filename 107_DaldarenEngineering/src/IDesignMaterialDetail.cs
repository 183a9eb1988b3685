namespace Daldaren.Engineering
{
    /// <summary>
    /// One design material of a member as its design found it (part 215's DesignMaterialDetail); no
    /// caller reads it through this contract yet.
    /// </summary>
    public interface IDesignMaterialDetail
    {
    }
}
