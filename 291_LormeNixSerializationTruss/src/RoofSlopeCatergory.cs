namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Members are stored by number, so keep the slope bands in this order.
    /// </summary>
    public enum RoofSlopeCatergory
    {
        // No Snow Load Reduction
        None,

        // This category is for roof slopes less than or equal to 7 degrees
        LE7Degree,

        // This category is for roof slopes greater than 7 degrees and less than or equal to 20 degrees
        GT7LE20Degree,

        // This category is for roof slopes greater than 20 degrees and less than or equal to 27 degrees
        GT20LE27Degree,

        // This category is for roof slopes greater than 27 degrees and less than or equal to 45 degrees
        GT27LE45Degree,

        // This category is for roof slopes that are greater than 45 degrees
        GT45Degree
    }
}
