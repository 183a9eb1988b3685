namespace LormeNix.Utilities.Configuration
{
    /// <summary>
    /// The suite's files import this namespace (SuiteUpdate, DaldarenUI, the truss helpers, …) but
    /// call none of its types: the settings themselves are read through LormeNix.Configuration.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
