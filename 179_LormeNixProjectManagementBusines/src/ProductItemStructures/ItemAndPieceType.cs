namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Mirrors ImportExportItemType member for member; keep both orders aligned.
    /// </summary>
    public enum ItemAndPieceType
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
        // An item of no type yet; appended.
        Undefined,
        // The kinds that the sort and item DACs (part 117) name; appended.
        CompositeMember,
        CustomCompositeMember,
        Other,
        // The piece types that the project models (part 155) read; appended.
        Piece,
        BulkSolidLumber,
        ProcessAffectedPiece,
        // The item kinds that the item controllers (part 180) load or test; appended.
        ComponentItemWithNoComponent,
        UnnumberedIndividualItem,
        UnnumberedCompositeItem,
        UnnumberedDrawing,
        BOM,
        // The item kinds that the production sort adapter (part 154) sorts, leaves out or looks
        // up; appended.
        Item,
        PC,
        VariablePieceBase,
        MaterialListItem,
        DTLCutListItem,
        Accessory,
        AncillaryItem,
        BOMItem,
        BuildGroupIndividual,
        Common,
        ComponentItem,
        CompositeAssemblyItem,
        CompositeIndividualItem,
        CompositeItem,
        Connection,
        Connector,
        CutComposite,
        CutIndividual,
        CutToLength,
        Dimension,
        Fastener,
        FieldComposite,
        FieldPiece,
        Grouped,
        IndividualItem,
        Laminate,
        LoadBearingItem,
        Material,
        MaterialItem,
        ModelSupportedConnector,
        Operation,
        Package,
        PackagedPart,
        Plate,
        Process,
        ResiJoistItem,
        Service,
        SharedComponent,
        Sheet,
        SimpleItem,
        SimpleItemKit,
        SizeFullItem,
        SizeFullItemKit,
        Stocked,
        Supply,
        Tag,
        Unspecified,
        beam,
        // Items provided for installation, which the management sort provider (part 153) sorts with
        // the manufactured items; appended.
        ProvidedForInstallation,
        // The loose item kinds that the simple projects shell (part 156) counts (clips, jigs) or
        // prices from their first piece (single members); appended.
        Clip,
        Jig,
        Member,
        // Read by the Management report data provider (part 044), appended.
        ProgramedService
    }
}
