namespace LanvaNor.Mappers.Enums
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LanvaNor.Themes
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LanvaNor.Graphics
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LanvaNor.DAO
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LanvaNor.Converters
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LanvaNor.ReportCreators.BCWeb
{
    /// <summary>
    /// The report's files import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}


namespace LanvaNor.BPIReport
{
    /// <summary>
    /// The result mining (part 056) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
