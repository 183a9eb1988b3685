// Namespaces of this part that its own files import and of which they use no type (the cost view
// models' and the screens' sub-namespaces); each holder only makes the namespace exist so the
// using compiles.
namespace LormeNix.Materials.View.CostViewModel { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.CostViewModel.Inventory { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.CostViewModel.ProductAttribute { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.CostViewModel.StockAttribute { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.CostViewModel.StockLength { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.CostViewModel.WoodSpecies { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.Inventory { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.PriceSchedule { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.SoftLocking { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.Telemetry { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.ViewModels { public static class NamespaceDoc { } }
namespace LormeNix.Materials.View.Properties { public static class NamespaceDoc { } }
