namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    /// <summary>
    /// The type that the serialization binder reads a value of a deleted enumeration as.
    /// </summary>
    public enum DeletedEnum
    {
        DeletedEnums
    }
}
