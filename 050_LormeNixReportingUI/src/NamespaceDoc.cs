// A namespace that the task gallery view model imports and of which it uses no type; an empty
// holder makes it exist in this assembly.
namespace LormeNix.Reporting.UI.Controls
{
    public static class NamespaceDoc { }
}
