// Stand-in for the DevComponents.DotNetBar.Automation namespace (DevComponents.DotNetBar2): part 020 imports it and calls no
// type of it; this holder makes it exist.
namespace DevComponents.DotNetBar.Automation
{
    public static class NamespaceDoc
    {
    }
}
