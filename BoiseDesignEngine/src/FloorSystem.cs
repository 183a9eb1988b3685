using System.Collections.Generic;
using Lormenix.Design;
using LormeNix.Support;

namespace BoiseDesignEngine.Interfaces
{
    /// <summary>
    /// A floor handed to a design engine as a finite element system: its sheathing containers, its
    /// linear members and the connections between them.
    /// </summary>
    public interface IFEMSystem
    {
        List<IFEMFloorContainer> SheetElements { get; }

        List<IFEMLinearElement> LinearElements { get; }

        List<IFEMConnection> Connections { get; }
    }

    /// <summary>
    /// A point of the floor model.
    /// </summary>
    public interface IFEMPoint
    {
        float X { get; }

        float Y { get; }

        float Z { get; }
    }

    /// <summary>
    /// A sheathed area of the floor: its outline, openings, performance settings and the sheathing
    /// products it may use.
    /// </summary>
    public interface IFEMFloorContainer
    {
        string Name { get; }

        string Reference { get; }

        List<IFEMPoint> EdgePoints { get; }

        List<List<IFEMPoint>> Openings { get; }

        IFloorPerformance FloorPerformance { get; }

        IEnumerable<IProduct> ConsiderList { get; }
    }

    /// <summary>
    /// A linear member of the floor with its design payload, its supports and where it sits.
    /// </summary>
    public interface IFEMLinearElement
    {
        string Name { get; }

        string Reference { get; }

        Daldaren.ServiceInterfaces.StructuralType StructuralType { get; }

        IMemberPayload MemberPayload { get; }

        IEnumerable<IFEMSupport> Supports { get; }

        IFEMPoint ConversionPoint { get; }

        float ConversionAngle { get; }
    }

    /// <summary>
    /// A support of a linear member, with the supports that were combined into it.
    /// </summary>
    public interface IFEMSupport
    {
        ISupport Support { get; }

        IEnumerable<IFEMSupport> CombinedSupports { get; }
    }

    /// <summary>
    /// A connection between two elements of the floor, named by their references.
    /// </summary>
    public interface IFEMConnection
    {
        string Element1 { get; }

        string Element2 { get; }

        List<IFEMPoint> Points { get; }

        bool ConnectorPresent { get; }
    }

    /// <summary>
    /// The host's progress bar, stepped while a floor is converted.
    /// </summary>
    public interface IProgressBarHandler
    {
        void Initialize(int count, int step);

        void Increment(int value, string message);

        void Clear();
    }

    /// <summary>
    /// What the design of a floor gives back: general notes, deflections, diagnostics and the
    /// recommended products.
    /// </summary>
    public interface IFEMSystemDesignResults
    {
        List<string> GeneralNotes { get; }

        List<IFEMPoint> DeflectionMap { get; }

        List<IFEMPoint> NodalDisplacementMap { get; }

        List<IFEMDiagnostic> Diagnostics { get; }

        List<IFEMResultRecommendation> Recommendations { get; }
    }

    public enum FEMDiagnosticCode
    {
        none,
        Warning,
        Error,
    }

    public interface IFEMDiagnostic
    {
        string Description { get; }

        FEMDiagnosticCode Status { get; }
    }

    /// <summary>
    /// Joist recommends a member product, Esw a sheathing.
    /// </summary>
    public enum RecommendationType
    {
        Joist,
        Esw,
    }

    public interface IFEMResultRecommendation
    {
        RecommendationType Type { get; }

        string Reference { get; }

        IProduct Material { get; }

        int Bucket { get; }

        double ExpectedFrequency { get; }

        double MaximumNodalDisplacement { get; }
    }
}
