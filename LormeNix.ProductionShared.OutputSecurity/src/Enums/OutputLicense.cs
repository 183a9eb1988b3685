// Part of LormeNix.ProductionShared.OutputSecurity, which no part of the suite holds; written from its
// callers with only the members they use.
namespace LormeNix.ProductionShared.OutputSecurity.Enums
{
    /// <summary>The licensed outputs; each is the licence module the check asks for.</summary>
    public enum OutputLicense
    {
        None,
        Default,
        WUP,
        ClampBrcOutput,
    }
}
