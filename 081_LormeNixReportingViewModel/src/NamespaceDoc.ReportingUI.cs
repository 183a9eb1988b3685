// Namespaces that the reporting UI's files (part 050) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.ViewModel.Help
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModel.Organisers
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModel.OrganiserManagers
{
    public static class NamespaceDoc { }
}
