/*
 * Four values, each pairing an OT or a structure with reference or name output.
 */
namespace LormeNix.Projects.UI.Converters
{
    public enum BusinessObjectIdConverterUsage
    {
        OTReference,
        OTName,
        StructureReference,
        StructureName
    }
}
