namespace Daldaren.ServiceInterfaces.Options
{
    /// <summary>
    /// The ids an entity's option state records its values under (an <see cref="OptionModifyData{T}"/>'s
    /// id), so that an option applied to it can be undone: a wall's top plate holdback at its
    /// start (in) and at its end (out). Written from its caller (part 204's wood wall).
    /// </summary>
    public enum OptionJobModifyType
    {
        TopPlateHoldback_In = 1,
        TopPlateHoldback_Out = 2
    }
}
