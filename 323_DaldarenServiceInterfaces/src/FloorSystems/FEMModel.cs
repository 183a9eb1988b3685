using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using LormeNix.Support;

// The finite-element model of a floor system as part 066's assemblers build it and its dialogs read
// it; part 066 hands it to the floor design engine through its own wrappers.
namespace Daldaren.ServiceInterfaces.FloorSystems
{
    public partial class FEMPoint
    {
        public FEMPoint(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// A plan point at the elevation z.
        /// </summary>
        public FEMPoint(FPoint point, float z) : this(point.X, point.Y, z)
        {
        }

        public FEMPoint(Point3D point) : this(point.X, point.Y, point.Z)
        {
        }

        public float X { get; }

        public float Y { get; }

        public float Z { get; }
    }

    /// <summary>
    /// A floor system: its sheathed floors, its linear members and the connections between them,
    /// named after its floor containers.
    /// </summary>
    [Serializable]
    public class FEMFloorSystem
    {
        public FEMFloorSystem(string name)
        {
            Name = name;
            SheetElements = new List<FEMFloor>();
            LinearElements = new List<FEMLinearElement>();
            Connections = new List<FEMConnection>();
        }

        public string Name { get; }

        public List<FEMFloor> SheetElements { get; }

        public List<FEMLinearElement> LinearElements { get; }

        public List<FEMConnection> Connections { get; }
    }

    /// <summary>
    /// The sheathed area of one floor container: its outline and openings, the framing start point and
    /// line, its deck loads, its performance settings, the sheathings it may take and the one it has,
    /// and the joists the container frames it with.
    /// </summary>
    [Serializable]
    public class FEMFloor
    {
        public FEMFloor(List<FEMPoint> edgePoints, List<List<FEMPoint>> openings, FEMPoint layoutStartPoint,
            FEMPoint[] framingStartLine, List<FEMDeckLoad> loads, IFloorPerformance floorPerformance, string reference,
            string name, List<IProduct> considerList, IProduct currentProduct, float sheathingArea, Guid floorContainerId,
            Guid joistMaterialId, int joistPlies, float onCenterSpacing)
        {
            EdgePoints = edgePoints;
            Openings = openings;
            LayoutStartPoint = layoutStartPoint;
            FramingStartLine = framingStartLine;
            Loads = loads;
            FloorPerformance = floorPerformance;
            Reference = reference;
            Name = name;
            ConsiderList = considerList;
            CurrentProduct = currentProduct;
            SheathingArea = sheathingArea;
            FloorContainerId = floorContainerId;
            JoistMaterialId = joistMaterialId;
            JoistPlies = joistPlies;
            OnCenterSpacing = onCenterSpacing;
        }

        public List<FEMPoint> EdgePoints { get; }
        public List<List<FEMPoint>> Openings { get; }
        public FEMPoint LayoutStartPoint { get; }
        public FEMPoint[] FramingStartLine { get; }
        public List<FEMDeckLoad> Loads { get; }
        public IFloorPerformance FloorPerformance { get; }
        public string Reference { get; }
        public string Name { get; }
        public List<IProduct> ConsiderList { get; }
        public IProduct CurrentProduct { get; }
        public float SheathingArea { get; }
        public Guid FloorContainerId { get; }
        public Guid JoistMaterialId { get; }
        public int JoistPlies { get; }
        public float OnCenterSpacing { get; }
    }

    /// <summary>
    /// What the floor's elements have in common for the heat map: their kind.
    /// </summary>
    public interface IFEMInternalElement
    {
        StructuralType StructuralType { get; }
    }

    /// <summary>
    /// A linear member of a floor system (joist, rim, blocking, beam) with its design payload, where
    /// its member problem sits, its floor container and its supports.
    /// </summary>
    [Serializable]
    public class FEMLinearElement : IFEMInternalElement
    {
        public FEMLinearElement(IMemberPayload memberPayload, float conversionAngle, FEMPoint conversionPoint, string reference,
            string name, Guid parentId, bool matchJoistMaterial, StructuralType structuralType,
            DesignMaterialSelection designMaterialSelection, List<FEMSupport> supports)
        {
            MemberPayload = memberPayload;
            ConversionAngle = conversionAngle;
            ConversionPoint = conversionPoint;
            Reference = reference;
            Name = name;
            ParentId = parentId;
            MatchJoistMaterial = matchJoistMaterial;
            StructuralType = structuralType;
            DesignMaterialSelection = designMaterialSelection;
            Supports = supports;
        }

        public IMemberPayload MemberPayload { get; }
        public float ConversionAngle { get; }
        public FEMPoint ConversionPoint { get; }
        public string Reference { get; }
        public string Name { get; }
        public Guid ParentId { get; }
        public bool MatchJoistMaterial { get; }
        public StructuralType StructuralType { get; }
        public DesignMaterialSelection DesignMaterialSelection { get; }
        public List<FEMSupport> Supports { get; }

        public bool IsRim => StructuralType == StructuralType.Rim;

        public bool IsBlocking => StructuralType == StructuralType.BlockingBand;

        /// <summary>
        /// The roll of the member about its axis (none unless set).
        /// </summary>
        public float RollAngle { get; set; }

        public float Weight { get; set; }

        public float Depth => MemberPayload.DefaultProduct.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch);

        public float Width => MemberPayload.DefaultProduct.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Inch);

        public float FlangeThickness { get; set; }

        public float WebThickness { get; set; }
    }

    /// <summary>
    /// A support of a linear member, the member that gives it and the supports combined into it.
    /// </summary>
    [Serializable]
    public class FEMSupport
    {
        public FEMSupport(ISupport support, string supportMemberId, List<FEMSupport> combinedSupports)
        {
            Support = support;
            SupportMemberId = supportMemberId;
            CombinedSupports = combinedSupports;
        }

        public ISupport Support { get; }
        public string SupportMemberId { get; }
        public List<FEMSupport> CombinedSupports { get; }
    }

    /// <summary>
    /// A connection between two elements (by their references) along a path, with its connector.
    /// </summary>
    [Serializable]
    public class FEMConnection
    {
        public FEMConnection(string element1, string element2, List<FEMPoint> points, bool connectorPresent, string connectorProduct)
        {
            Element1 = element1;
            Element2 = element2;
            Points = points;
            ConnectorPresent = connectorPresent;
            ConnectorProduct = connectorProduct;
        }

        public string Element1 { get; }
        public string Element2 { get; }
        public List<FEMPoint> Points { get; }
        public bool ConnectorPresent { get; }
        public string ConnectorProduct { get; }
    }

    /// <summary>
    /// How serious a diagnostic of the floor design is (the names match the design engine's).
    /// </summary>
    public enum FEMDiagnosticCode
    {
        none,
        Warning,
        Error,
    }

    [Serializable]
    public class FEMDiagnostic
    {
        public FEMDiagnostic(string description, FEMDiagnosticCode status)
        {
            Description = description;
            Status = status;
        }

        public string Description { get; }
        public FEMDiagnosticCode Status { get; }
    }

    /// <summary>
    /// What a recommendation is for: the framing (joists) or the decking.
    /// </summary>
    public enum RecommendationType
    {
        Joist,
        Decking,
    }

    /// <summary>
    /// A product the floor design recommends, with its tier (bucket), the floor's expected frequency
    /// and largest nodal displacement with it, and the element it refers to.
    /// </summary>
    [Serializable]
    public class FEMResultRecommendation
    {
        public FEMResultRecommendation(IProduct material, int bucket, double expectedFrequency, double maximumNodalDisplacement,
            RecommendationType type, string reference)
        {
            Material = material;
            Bucket = bucket;
            ExpectedFrequency = expectedFrequency;
            MaximumNodalDisplacement = maximumNodalDisplacement;
            Type = type;
            Reference = reference;
        }

        /// <summary>
        /// The recommendation with another product.
        /// </summary>
        public FEMResultRecommendation(IProduct material, FEMResultRecommendation recommendation)
            : this(material, recommendation.Bucket, recommendation.ExpectedFrequency, recommendation.MaximumNodalDisplacement,
                recommendation.Type, recommendation.Reference)
        {
        }

        public IProduct Material { get; }
        public int Bucket { get; }
        public double ExpectedFrequency { get; }
        public double MaximumNodalDisplacement { get; }
        public RecommendationType Type { get; }
        public string Reference { get; }
    }

    /// <summary>
    /// What the design of a floor system gives back: notes, deflection and displacement maps,
    /// recommendations and diagnostics.
    /// </summary>
    [Serializable]
    public class FEMSystemDesignResults
    {
        public FEMSystemDesignResults(List<string> generalNotes, List<FEMPoint> deflectionMap, List<FEMPoint> nodalDisplacementMap,
            List<FEMResultRecommendation> recommendations, List<FEMDiagnostic> diagnostics)
        {
            GeneralNotes = generalNotes;
            DeflectionMap = deflectionMap;
            NodalDisplacementMap = nodalDisplacementMap;
            Recommendations = recommendations;
            Diagnostics = diagnostics;
        }

        public List<string> GeneralNotes { get; }
        public List<FEMPoint> DeflectionMap { get; }
        public List<FEMPoint> NodalDisplacementMap { get; }
        public List<FEMResultRecommendation> Recommendations { get; }
        public List<FEMDiagnostic> Diagnostics { get; }
    }
}
