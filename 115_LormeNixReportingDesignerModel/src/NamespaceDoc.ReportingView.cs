// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.DesignerModel.BasePages
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Charting
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Commands
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Composer
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Constraints
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Context
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.CustomPropertyEditors
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Events
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Filtering
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Layout.Data
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Provisional
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Reports
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Services
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Services.Messages
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Structure
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.StyleSheets
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.DesignerModel.Tools
{
    public static class NamespaceDoc { }
}
