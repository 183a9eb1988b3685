namespace Lormenix.Boise.Report
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer.DataClasses
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer.ReportElements
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer.XMLConverter
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer.Common
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace Lormenix.Boise.Report.Report_Designer.Report_Configurations
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
