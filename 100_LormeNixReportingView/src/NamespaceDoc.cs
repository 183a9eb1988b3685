// Namespaces that files of this part import and of which they use no type, among them two of the
// view models (part 081), which this lower assembly cannot reference, and three beside the
// reporting business managers (part 129), the designer model (part 115) and the composer model
// (part 064), whose own files name "Reporting.BusinessEntities", "Helper.Settings" and the type
// Report from within them and so cannot hold them; one empty holder each makes the namespace exist.

namespace LormeNix.Reporting.View.Billboard
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.CollectionViews
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Configuration
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Dialog
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.EventClasses
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Helpers
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Mdi.Docking.Controller
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Properties
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.ServerDialogs
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.TabUc.Automation.Controller
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.View.Viewer.Controllers
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModel
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Reporting
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Helper
{
    internal static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ComposerModel.Report
{
    internal static class NamespaceDoc { }
}
