namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Data type of a value; 0 means not set.
    /// </summary>
    public enum DataTypeEnum
    {
        NotDefined=0,
        Numeric=1,
        Text=2,
        Date=3,
        Enum=4,
        Boolean=5,
        // The property value kinds the materials API (part 159) maps to formula data types.
        Integer,
        Real,
        String,
        Database,
    }
}
