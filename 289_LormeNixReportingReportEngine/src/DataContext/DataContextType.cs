namespace LormeNix.Reporting.ReportEngine.DataContext {
    /// <summary>
    /// Lists the supported data context types understood by LormeNix Reporting. A data context type represents the level of detail supported by elements in a list of objects.
    /// </summary>
    public enum DataContextType {
        /// <summary>
        /// Represents an erroneous data context.
        /// </summary>
        Error = 0,
        /// <summary>
        /// Represents a data context that doesn't provide any type of scope, as might occur with a data provider that doesn't support multi-select of user selected context.
        /// </summary>
        None = 1,
        /// <summary>
        /// Represents a Data provider context that includes Project information in the scope of it cataloguing configuration.
        /// </summary>
        Project = 2,
        /// <summary>
        /// Represents a Data provider context that includes Transaction information in the scope of it cataloguing configuration.
        /// </summary>
        Transaction = 3,
        /// <summary>
        /// Represents a Data provider context that includes Structure information in the scope of it cataloguing configuration.
        /// </summary>
        Structure = 4,
        /// <summary>
        /// Represents a Data provider context that includes item data (vs. it not) in the scope of it cataloguing configuration.
        /// </summary>
        Item = 5,
        /// <summary>
        /// Represents a Data provider context that includes a unique item within a structure versus the cataloguing collection of all instances of a item in the scope of it cataloguing configuration.
        /// </summary>
        FrameItem = 6,
        /// <summary>
        /// Represents a Data provider context that includes a transaction in the scope of it cataloguing configuration.
        /// </summary>
        CallOff = 7,
        /// <summary>
        /// Represents a Data provider context that includes an invoice cataloguing concept like batch in the scope of it cataloguing configuration.
        /// </summary>
        Invoice = 8,
        /// <summary>
        /// Represents a Data provider context that includes an invoice cataloguing concept like batch in the scope of it cataloguing configuration.
        /// </summary>
        Batch = 9,
        /// <summary>
        /// Represents a Data provider context that includes a customer cataloguing concept in the scope of it cataloguing configuration.
        /// </summary>
        Customer = 10,
        /// <summary>
        /// Represents a Data provider context that includes a supplier cataloguing concept in the scope of it cataloguing configuration.
        /// </summary>
        Supplier = 11,
        /// <summary>
        /// Represents a Data provider context that includes contact data (vs. it not) in the scope of it cataloguing configuration.
        /// </summary>
        Contact = 12,
        /// <summary>
        /// Represents a Data provider context that groups multiple items into one parent item, i.e., items in a bundle, and is a cataloguing concept paralleling items.
        /// </summary>
        Bundle = 13,
        /// <summary>
        /// Represents a Data provider context that catalogues the buildings in which business may be conducted.
        /// </summary>
        Facility = 14,
        /// <summary>
        /// Organization has no summary of its own. Its value 15 is persisted with the rest, so
        /// members must keep their explicit numbers when entries are added or reordered.
        /// </summary>
        Organization = 15,
        /// <summary>
        /// Represents a Data provider context that includes material category information in the scope of it cataloguing configuration.
        /// </summary>
        MaterialCategory = 16,
        /// <summary>
        /// Represents a Data provider context that includes material cost category information in the scope of it cataloguing configuration.
        /// </summary>
        MaterialCostCategory = 17,
        /// <summary>
        /// Represents a Data provider context having multiple independent, but similar, organizations within it.
        /// </summary>
        MultiFamilyUnit = 18,
        /// <summary>
        /// Represents a Data provider context representing a level, which although designed concept is affiliated with multi-story, is also used to represents independent slabs.
        /// </summary>
        Level = 19,
        /// <summary>
        /// The members from here on carry explicit numbers with no documented meaning. Append new
        /// types after ProductGroup = 33 rather than renumbering, so stored values keep mapping to
        /// the same member.
        /// </summary>
        Set = 20,
        Member = 21,
        FloorPanel = 22,
        Wall = 23,
        WoodWall = 24,
        Truss = 25,
        PlanViewMaterialsList = 26,
        FloorContainer = 27,
        Plane = 28,
        OperatingCompany = 29,
        Employee = 30,
        SupplierGroup = 31,
        Trip = 32,
        ProductGroup = 33,
        Unknown = 34,

        /// <summary>
        /// No context type given; a report reads it as <see cref="Command"/>.
        /// </summary>
        Null = 35,

        /// <summary>
        /// The data the report's own command selects, with no entity context.
        /// </summary>
        Command = 36,

        /// <summary>
        /// A cost effective date (the materials data provider, part 019).
        /// </summary>
        EffectiveDate = 37,
        Global = 38,
        OnePer = 39,
        Default = 40,
        All = 41,
        Var = 42,
        SystemType = 43,
        Context = 44,
        NoData = 45,
        StandardModel = 46,
        ModelBuild = 47,
        AnyAllowed = 48,
        Queryable = 49,
        Projection = 50,
        Ignore = 51,
        Scheme = 52,
        Report = 53,
        /// <summary>
        /// Library data, which needs no context from the user.
        /// </summary>
        Library = 54,
        /// <summary>
        /// The context a report reads when it names no primary or secondary context.
        /// </summary>
        PerimeterDataContextType = 55,
        /// <summary>
        /// The management contexts that part 119's context helper maps to its business object
        /// types; appended.
        /// </summary>
        Company = 56,
        Address = 57,
        Builder = 58,
        Job = 59,
        Component = 60,
        GroupParts = 61,
        DeliveryAddress = 62,
        DesignedByAssociation = 63,
        Document = 64,
        Job_JobInformation = 65,
        Person = 66,
        MaterialProcurement_PartsInventory = 67,
        Job_JobMaterialProcurement = 68,
        Job_DeliveryInformation = 69,
        MaterialProcurement_Main = 70,
        JobNumber = 71,
        DesignedBy = 72,
        WorkOrders = 73,
        JobGroup = 74,
        ComponentStatus = 75,
        // The management contexts that the production sort adapter (part 154) reads; appended.
        BandingPack = 76,
        DeliveryGroup = 77,
        DeliveryGroupRange = 78,
        FramingModel = 79,
        InvoiceGroup = 80,
        InvoiceGroups = 81,
        InvoiceProductionSortContext = 82,
        Invoicing = 83,
        ItemIdCollection = 84,
        ItemLibrary = 85,
        MemberIDCollection = 86,
        ModelNumbers = 87,
        OrderTransactionID = 88,
        OrderTransactionIDCollection = 89,
        OrderTransactionRange = 90,
        ProductionGroup = 91,
        ProductionGroupIDCollection = 92,
        ProjectProductionSortContext = 93,
        Select = 94,
        SetLibrary = 95,
        SortedItemIdsCollection = 96,
        StructureID = 97,
        StructureIDCollection = 98,
        StructureLibrary = 99,
        // The structure provider's contexts (part 329); appended.
        Layer = 100,
        Hanger = 101,
        WallPanel = 102,
        ServiceInterfacesIDraw = 103,
        RefUnit = 104,
        RefPoint = 105,
        WallSticks = 106,
        Stick = 107,
        NoneObject = 108,
        BuildingObject = 109,
        AnnotationObject = 110,
        JointObject = 111,
        InternalObject = 112,
        DetailObject = 113,
        ComponentObject = 114,
        TrussObject = 115,
        Stacking = 116,
        ServiceInterfacesIBasicTruss = 117,
        CADObject = 118,
        Bracing = 119,
        // The component kinds the structure provider's management converter (part 329) maps.
        EndUnknown = 120,
        Entity = 121,
        // The company profiles used at a block (the admin company profiles' reports, part 135), appended.
        CompanyProfileUsedAtBlock = 122,
        // The structure reporting data sets' contexts (part 186): the contexts its queries prefer,
        // appended.
        AdvancedMemberGraphXML = 123,
        CommonPanels = 124,
        DetailParts = 125,
        Diaphragm = 126,
        Dictionary = 127,
        ESDataContext_OFS = 128,
        ElevationViews = 129,
        Engineering = 130,
        EntityReporting = 131,
        Holes = 132,
        ItemCollection = 133,
        JobParts = 134,
        JobPortalManifest = 135,
        JobViewModel = 136,
        Job_JobPlan = 137,
        Job_Member = 138,
        MasterReportsBundle = 139,
        MasterReportsMap = 140,
        MaterialList = 141,
        ModelService = 142,
        Odf = 143,
        PanelDetail = 144,
        PanelGraph = 145,
        PanelMen_AssemblyGroup = 146,
        ReportingLibrary = 147,
        SingleJob = 148,
        StackingBundle = 149,
        SubComponent = 150,
        TrussSet = 151,
        WindDesignPerimeter = 152,
        WoodTruss = 153,
        WoodWallMaterials = 154,
        WrittenTable = 155,
        modeledWallDataObject = 156,
        // Read by the Management report data provider (part 044), appended.
        CutSheetElement = 157,
        CheckSheetElement = 158,
        CustomerAccount = 159,
        EngineeringJob = 160,
        Dispatch = 161,
        Order = 162,
        ShippingGroup = 163,
        TriangulationSheetElement = 164,
        Shift = 165,
        Production = 166,
        Invalid = 167,
        Personnel = 168,
        LocationGroup = 169,
        StructureGroup = 170,
        Package = 171,
        ReportParameter = 172,
        Machine = 173,
        System = 174,
        Consolidation = 175,
        Builder_CPR = 176,
        ConsolidatedRule = 177,
        TruckUnitSize = 178,
        ProductItem = 179,
        CustomerGroup = 180,
        ShpItemTransaction = 181,
        ShpShipment = 182,
        NotSupported = 183,
        VTTPLine = 184,
        Flag = 185,
        TFF = 186,
        TruckDetail = 187,
        Task = 188,
        Tripping = 189,
        Install = 190,
        Loader = 191,
        Location = 192,
        Trailer = 193,
        Header = 194,
        File = 195,
        DataSetOfEmployeesOnTransactions = 196,
        ComponentType = 197,
        ItemPipeParticipant = 198,
        CuttingSheetsPipePartPieces = 199,
        CuttingSheetsPipePartPiece = 200,
        SelectSource = 201,
        SingleSpan = 202,
        CuttingSheetPipeWorkTable = 203,
        FacilityStructures = 204,
        Site = 205,
        Others = 206,
        HomeFacility = 207,
        JobTypeProperty = 208,
        PropertyFolder = 209,
        Property = 210,
        Id = 211,
        TransactionPart = 212,
        FaceResourcePart = 213,
        FaceUsagePart = 214,
        OutputView = 215,
        ItemDefinitionPart = 216,
        ItemCellPartEmptyTrussAreaEquipmentPart = 217,
        ItemResourcePart = 218,
        TrussEngineeringBatch = 219,
        Root = 220,
        ItemImagePart = 221,
        PackageBand = 222,
        Delivery = 223,
        Installation = 224,
        QAInspection = 225,
        DispatchedItem = 226,
        Seat = 227,
        Cutting = 228,
        ProcessLot = 229
    }
}
