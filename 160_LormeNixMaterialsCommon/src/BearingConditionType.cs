namespace LormeNix.Materials.Common
{
    /// <summary>
    /// What a shear panel bears on; Foundation (0) is the default when no condition is set.
    /// </summary>
    public enum BearingConditionType
    {
        Foundation,
        Frame
    }
}
