namespace LormeNix.BuildingCode.NorthAmerica.Display
{
    /// <summary>
    /// The North American building codes (part 226) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.US
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.NorthAmerica
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.NorthAmerica.US
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.HUD
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.NBCC.Basic
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.NBCC.SpaceEncapsulation
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.CSA
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.CSAO86_5
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.BuildingCodeNA
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.DisplayOptions
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.EurocodeWindLoad
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.PressureCalculations
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Cantilever
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Floor
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Gable
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Girder
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Header
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Roof
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildingCode.Templates.Wall
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.Design.DesignRegistry
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.Design.Configuration
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.BuildSettings
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.EngineeringInterfaces
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.UtilitiesBLL
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.PhysicalModel.LoadingUI
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.Enums
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Engineering.AssemblyPartition
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ValueReference
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Ensemble
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Globalization
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Plates
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Reports
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussPerformance.Contracts.Entities
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Loading.LoadingBusiness
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Loading.DefaultSettings
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Plugin.Infrastructure.Units
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
