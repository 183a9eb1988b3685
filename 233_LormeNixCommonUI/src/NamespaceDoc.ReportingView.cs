// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Common.UI.FrameMemberImage
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Common.UI.MemberImage.Interfaces
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Common.UI.MemberImage.ViewModels
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Common.UI.ViewModels.FrameImage
{
    public static class NamespaceDoc { }
}
