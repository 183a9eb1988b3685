namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Category able to build odd-size sources from a base material and cost data.
    /// </summary>
    public interface IOddSizeSourceCategory
    {
        // Args:
        //  materialHandle: base material for the oddsize source being created.
        //  data: child data that includes the production cost model, used for calculation of total cost.
        OddSizeSourceHandle CreateOddSizeSource(MaterialHandle materialHandle, DataHandle data);
    }
}
