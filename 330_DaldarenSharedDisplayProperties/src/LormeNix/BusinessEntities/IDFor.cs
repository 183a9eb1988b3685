using Daldaren.LocalizedStrings;

namespace LormeNix.BusinessEntities
{
    /// <summary>
    /// The ids of the texts the business entities' settings are shown under, as ids of the suite's
    /// strings (part 204 shows an opening's header cap choice under one). Written from its callers.
    /// It stands here, beside the header settings that take the id, and not in the
    /// LormeNix.BusinessEntities assembly: that one is below the suite's strings (part 328 reaches
    /// it through the materials screens), so it can't name them.
    /// </summary>
    public enum IDFor
    {
        // The header's cap choice: "create header cap".
        HeaderProperties_IncludeHeaderCap = (int)Strings.ID.WoodWallProps_HeaderAssembly_CreateHeaderCap
    }
}
