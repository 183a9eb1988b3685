using System;

// The data a report context part carries to the provider it is converted for (part 329 makes it,
// part 044's management providers make and read it); written from those callers.
namespace LormeNix.Reporting.Interfaces
{
    /// <summary>
    /// A part converted for the engineering provider (no caller reads a member).
    /// </summary>
    public interface IAPEngineeringApplicationData
    {
    }

    /// <summary>
    /// A part that stands for a structure job: the job file and the structure's id.
    /// </summary>
    public interface IStructureApplicationData
    {
        string MMDLPath { get; }

        Guid? StructureID { get; }
    }

    /// <summary>
    /// A part that stands for an item of a structure job.
    /// </summary>
    public interface IStructureItemApplicationData
    {
        Guid ItemID { get; }
    }

    /// <summary>
    /// A part converted for the management providers: the structure it belongs to, if known.
    /// </summary>
    public interface IManagementApplicationData
    {
        Guid? StructureID { get; }
    }

    /// <summary>
    /// A framing item converted for the management providers: its framing model.
    /// </summary>
    public interface IManagementFrameItemApplicationData : IManagementApplicationData
    {
        Guid FramingModelID { get; }
    }
}

// Namespaces that part 329 imports and of which it uses no type yet.
namespace LormeNix.Reporting.Interfaces.IO
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Interfaces.Annotation
{
    public static class NamespaceDoc { }
}
