// Stand-in for System.Windows.Resources.AssemblyAssociatedContentFileAttribute of WPF's
// PresentationCore (Mono has no WPF): the WPF build marks a program's loose content files with it
// (UI.exe: the web view's loader), and reading any attribute of that program (as its resources do
// for their neutral language) needs the type.
namespace System.Windows.Resources
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AssemblyAssociatedContentFileAttribute : Attribute
    {
        public AssemblyAssociatedContentFileAttribute(string relativeContentFilePath)
        {
            RelativeContentFilePath = relativeContentFilePath;
        }

        public string RelativeContentFilePath { get; }
    }
}
