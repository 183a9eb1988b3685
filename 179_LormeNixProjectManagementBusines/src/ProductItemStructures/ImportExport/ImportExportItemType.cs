/*
 * Item kinds of the import and export format, written to XML by name. The first nine mirror
 * ItemAndPieceType's first nine in the same order, Component to ManufacturedComposite, so
 * converting by number matches only for values 0 to 8. From 9 on, AggregateItem here meets
 * Undefined there.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportItemType
    {
        Component,
        Individual,
        Composite,
        Aggregate,
        Manual,
        Ancillary,
        ServiceItem,
        Manufactured,
        ManufacturedComposite,
        AggregateItem,
        AggregateSet,
        AncillaryItem,
        ComponentItem,
        CompositeItem,
        GroupedIndividual,
        ITSComponent,
        ITSComponentOptimized,
        IndividualItem,
        Item,
        LaminatedVeneerLumber,
        LumberIndividual,
        LumberIndividualOptimized,
        ManualItem,
        MaterialItem,
        Opening,
        ProjectService,
        Service,
        Set,
        SharedComponent,
        Structure,
        Truss,
        Unspecified
    }
}
