// The report windows (part 100) import this namespace and call none of its types; it holds
// one empty class so that the using directives compile.

namespace LormeNix.Reporting.Services.Maintenance
{
    public static class NamespaceDoc { }
}
