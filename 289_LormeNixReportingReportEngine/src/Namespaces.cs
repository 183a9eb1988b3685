// Namespaces that files of this part import and of which they use no type.
namespace LormeNix.Reporting.ReportEngine.Expose { }
namespace LormeNix.Reporting.ReportEngine.DataExtension { }
namespace LormeNix.Reporting.ReportEngine.Common { }
namespace LormeNix.Reporting.ReportEngine.DataConservationTypes { }
namespace LormeNix.Reporting.ReportEngine.Definitions { }
namespace LormeNix.Reporting.ReportEngine.Forward { }
namespace LormeNix.Reporting.ReportEngine.Internal { }
namespace LormeNix.Reporting.ReportEngine.Outputs { }
namespace LormeNix.Reporting.ReportEngine.Properties { }
namespace LormeNix.Reporting.ReportEngine.Rendering.Etp { }
namespace LormeNix.Reporting.ReportEngine.Reports { }
namespace LormeNix.Reporting.ReportEngine.Settings { }
namespace LormeNix.Reporting.ReportEngine.Core.Xml { }
namespace LormeNix.Reporting.ReportEngine.DataContext.Conversion { }
namespace LormeNix.Reporting.ReportEngine.Utilities { internal static class NamespaceDoc { } }
