// Namespaces that files of this part import and of which they use no type.
namespace LormeNix.Reporting.ComposerModel.Properties { }
namespace LormeNix.Reporting.ReportEngine.Designer { }
namespace LormeNix.Reporting.ReportEngine.CompositionComponents { }
