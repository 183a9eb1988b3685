namespace Daldaren.Shared.Properties.CADTools
{
    /// <summary>
    /// The properties of a CAD tool's object (part 308's CAD prism).
    /// </summary>
    public interface ICadProperties
    {
    }

    /// <summary>
    /// A CAD object's properties in the property grid.
    /// </summary>
    public interface ICadDisplayElementProperties
    {
    }

    /// <summary>
    /// The outline that a CAD prism extrudes.
    /// </summary>
    public interface ICADShapeProfile
    {
    }

    /// <summary>
    /// How a CAD line is input.
    /// </summary>
    public enum CADLineInputType
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The side of a CAD object that its elevation refers to (part 193 names it here, Primary).
    /// </summary>
    public enum CadElevationReferenceSide
    {
        Primary,
    }
}

namespace Daldaren.Shared.DisplayProperties.ElementLibrary
{
    /// <summary>
    /// The kind of an element library's object.
    /// </summary>
    public enum ElementObjectType
    {
        Product,
        Prism,
    }
}

namespace Daldaren.Shared.BillOfMaterials.ElementsSettings
{
    using Daldaren.Shared.Properties.CADTools;

    /// <summary>
    /// The prism settings of an element library's object, from which a CAD prism's properties are
    /// made.
    /// </summary>
    public class ElementPrismProperties
    {
        public ICADShapeProfile Profile { get; set; }

        public bool CausesObstruction { get; set; }
    }
}
