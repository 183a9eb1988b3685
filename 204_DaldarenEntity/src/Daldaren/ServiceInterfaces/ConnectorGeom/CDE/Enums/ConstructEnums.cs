// The kinds the connector geometry exchange sorts constructs and their elements by, with the members
// part 204's wood wall names.
namespace Daldaren.ServiceInterfaces.ConnectorGeom.CDE.Enums
{
    public enum DataMaterialType
    {
        Lumber
    }

    public enum ApplicationType
    {
        Wall
    }

    public enum ConstructType
    {
        Wall
    }

    public enum ConnectionFace
    {
        GirderLookup
    }

    public enum ElementType
    {
        NotSet,
        StructuralBackingBeam,
        DoubleStructuralTopPlate,
        SupportingStud,
        Header,
        SheathingBackingStud,
        BackingStud,
        CommonHeader
    }
}
