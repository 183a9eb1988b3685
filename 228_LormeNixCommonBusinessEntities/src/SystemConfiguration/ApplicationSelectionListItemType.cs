/*
 * A single flat list of selection-list item kinds that serves many unrelated settings, from cost
 * levels and cycling rules to start screens, note kinds and project categories. No member has an
 * explicit value, so each takes its position in the declaration, counting from 0: Undefined is 0
 * and Markup is 7. The comments inside the enum group the members, but the numbering runs straight
 * through the groups, so inserting a member anywhere but at the end renumbers every member after
 * it, while appending leaves all existing values unchanged.
 */
using System;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
   public enum ApplicationSelectionListItemType
   {
      /// <summary>
      /// Undefined has the value 0, so an unassigned field of this type, or
      /// default(ApplicationSelectionListItemType), reads as Undefined.
      /// </summary>
      Undefined,
      /// <summary>
      /// The cost level kinds take 1 to 3, and the cost type kinds after them take 4 to 6.
      /// </summary>
      CostLevelTypeOrderTransaction,
      CostLevelTypeMultipleComponents,
      CostLevelTypeSingleComponent,

      // Cost Type Type
      CostTypeTypeCost,
      CostTypeTypeWork,
      CostTypeTypeBoth,

      /// <summary>
      /// Markup is 7 and Discount is 8; these two have no group heading of their own.
      /// </summary>
      Markup,
      Discount,

      // Transaction Version Type
      TransactionVersionTypeSummary,
      TransactionVersionTypeAll,

      // Connection type
      TextType,
      /// <summary>
      /// The connection type group runs from TextType at 11 to SelectionListType at 16.
      /// </summary>
      NumberType,
      BooleanType,
      IndicatorType,
      DateTimeType,
      SelectionListType,

      // Customer types
      Customer,
      /// <summary>
      /// The customer types take 17 to 21, so Other is 21, and the credit statuses follow at 22 to
      /// 24.
      /// </summary>
      Supplier,
      Architect,
      Engineer,
      Other,

      // Credit status types
      CreditStatusGood,
      CreditStatusRestricted,
      CreditStatusStopped,

      //business object fields types
      AttributeBoolean,
      /// <summary>
      /// The attribute group runs from AttributeBoolean at 25 to AttributeApplicationSelectionList
      /// at 34. The constant and BOF groups list similar data kinds in other orders, so a member's
      /// offset inside one group does not give the same kind in another; match them by name.
      /// </summary>
      AttributeInteger,
      AttributeText,
      AttributeDecimal,
      AttributeDate,
      AttributeCurrency,
      AttributePercentage,
      AttributeDateTime,
      AttributeLength,
      AttributeApplicationSelectionList,

      //constant
      ConstantDateTime,
      /// <summary>
      /// The constants take 35 to 44, and unlike the attribute group they start with DateTime and
      /// then Boolean.
      /// </summary>
      ConstantBoolean,
      ConstantLength,
      ConstantPercentage,
      ConstantText,
      ConstantDecimal,
      ConstantInteger,
      ConstantCurrency,
      ConstantDate,
      ConstantTextSelectionList,


      // Project Cycling page sub-page types
      ProjectCyclingItemTypeNone,
      /// <summary>
      /// Each cycling group opens with a None member and then MaxNumber; ProjectCycling runs 45 to
      /// 49 and ProjectDeliveryGroupCycling 50 to 54.
      /// </summary>
      ProjectCyclingItemTypeMaxNumber,
      ProjectCyclingItemTypeEveryDay,
      ProjectCyclingItemTypeEveryMonth,
      ProjectCyclingItemTypeEveryYear,

      // Project Delivery Group Cycling page sub-page types
      ProjectDeliveryGroupCyclingItemTypeNone,
      ProjectDeliveryGroupCyclingItemTypeMaxNumber,
      ProjectDeliveryGroupCyclingItemTypeEveryDay,
      ProjectDeliveryGroupCyclingItemTypeEveryMonth,
      ProjectDeliveryGroupCyclingItemTypeEveryYear,

      // Order Transaction Cycling page sub-page types
      OrderTransactionCyclingItemTypeNone,
      /// <summary>
      /// This group has no PerOTReference members, so it has 13 members (55 to 67), against 18 in
      /// each of the structure, structure delivery group and invoice groups.
      /// </summary>
      OrderTransactionCyclingItemTypeMaxNumber,
      OrderTransactionCyclingItemTypePerSalesmanAfterMaxNumber,
      OrderTransactionCyclingItemTypePerCustomerAfterMaxNumber,

      /// <summary>
      /// Each period block lists the Every member, then PerSalesman, then PerCustomer; the
      /// structure-level groups add PerOTReference last.
      /// </summary>
      OrderTransactionCyclingItemTypeEveryMonth,
      OrderTransactionCyclingItemTypePerSalesmanPerMonth,
      OrderTransactionCyclingItemTypePerCustomerPerMonth,

      OrderTransactionCyclingItemTypeEveryDay,
      OrderTransactionCyclingItemTypePerSalesmanPerDay,
      OrderTransactionCyclingItemTypePerCustomerPerDay,

      OrderTransactionCyclingItemTypeEveryYear,
      OrderTransactionCyclingItemTypePerSalesmanPerYear,
      OrderTransactionCyclingItemTypePerCustomerPerYear,

      // Order Transaction Structure Page sub-page types
      StructureCyclingItemTypeNone,
      /// <summary>
      /// Structure cycling runs 68 to 85, with PerOTReference members that the order transaction
      /// group does not have.
      /// </summary>
      StructureCyclingItemTypePerOTReference,
      StructureCyclingItemTypeMaxNumber,
      StructureCyclingItemTypePerSalesmanAfterMaxNumber,
      StructureCyclingItemTypePerCustomerAfterMaxNumber,
      StructureCyclingItemTypePerOTReferenceAfterMaxNumber,

      StructureCyclingItemTypeEveryMonth,
      StructureCyclingItemTypePerSalesmanPerMonth,
      StructureCyclingItemTypePerCustomerPerMonth,
      StructureCyclingItemTypePerOTReferencePerMonth,

      StructureCyclingItemTypeEveryDay,
      StructureCyclingItemTypePerSalesmanPerDay,
      StructureCyclingItemTypePerCustomerPerDay,
      StructureCyclingItemTypePerOTReferencePerDay,

      StructureCyclingItemTypeEveryYear,
      StructureCyclingItemTypePerSalesmanPerYear,
      StructureCyclingItemTypePerCustomerPerYear,
      StructureCyclingItemTypePerOTReferencePerYear,

      // Structure Delivery Group Cycling page sub-page types
      StructureDeliveryGroupCyclingItemTypeNone,
      /// <summary>
      /// This group uses the same 18-member layout as the structure group, shifted by 18, so its
      /// None member is 86.
      /// </summary>
      StructureDeliveryGroupCyclingItemTypePerOTReference,
      StructureDeliveryGroupCyclingItemTypeMaxNumber,
      StructureDeliveryGroupCyclingItemTypePerSalesmanAfterMaxNumber,
      StructureDeliveryGroupCyclingItemTypePerCustomerAfterMaxNumber,
      StructureDeliveryGroupCyclingItemTypePerOTReferenceAfterMaxNumber,

      StructureDeliveryGroupCyclingItemTypeEveryMonth,
      StructureDeliveryGroupCyclingItemTypePerSalesmanPerMonth,
      StructureDeliveryGroupCyclingItemTypePerCustomerPerMonth,
      StructureDeliveryGroupCyclingItemTypePerOTReferencePerMonth,

      StructureDeliveryGroupCyclingItemTypeEveryDay,
      StructureDeliveryGroupCyclingItemTypePerSalesmanPerDay,
      StructureDeliveryGroupCyclingItemTypePerCustomerPerDay,
      StructureDeliveryGroupCyclingItemTypePerOTReferencePerDay,

      StructureDeliveryGroupCyclingItemTypeEveryYear,
      StructureDeliveryGroupCyclingItemTypePerSalesmanPerYear,
      StructureDeliveryGroupCyclingItemTypePerCustomerPerYear,
      StructureDeliveryGroupCyclingItemTypePerOTReferencePerYear,

      // Invoice Cycling sub-page types
      InvoiceCyclingItemTypeNone,
      /// <summary>
      /// Invoice cycling repeats that layout at 104 to 121.
      /// </summary>
      InvoiceCyclingItemTypePerOTReference,
      InvoiceCyclingItemTypeMaxNumber,
      InvoiceCyclingItemTypePerSalesmanAfterMaxNumber,
      InvoiceCyclingItemTypePerCustomerAfterMaxNumber,
      InvoiceCyclingItemTypePerOTReferenceAfterMaxNumber,

      InvoiceCyclingItemTypeEveryMonth,
      InvoiceCyclingItemTypePerSalesmanPerMonth,
      InvoiceCyclingItemTypePerCustomerPerMonth,
      InvoiceCyclingItemTypePerOTReferencePerMonth,

      InvoiceCyclingItemTypeEveryDay,
      InvoiceCyclingItemTypePerSalesmanPerDay,
      InvoiceCyclingItemTypePerCustomerPerDay,
      InvoiceCyclingItemTypePerOTReferencePerDay,

      InvoiceCyclingItemTypeEveryYear,
      InvoiceCyclingItemTypePerSalesmanPerYear,
      InvoiceCyclingItemTypePerCustomerPerYear,
      InvoiceCyclingItemTypePerOTReferencePerYear,

      // NumberingSystemSchemeType
      NumberingSystemSchemeTypeCreateNewReference,
      /// <summary>
      /// The numbering scheme kinds take 122 to 125, and the numbering categories take 126 to 131.
      /// </summary>
      NumberingSystemSchemeTypeKeepReferenceUnchanged,
      NumberingSystemSchemeTypeKeepSequenceNumberOnly,
      NumberingSystemSchemeTypeChangeIDCharacterOnly,

      // NumberingSystemCategoryType
      NumberingSystemCategoryTypeProject,
      NumberingSystemCategoryTypeProjectDeliveryGroup,
      NumberingSystemCategoryTypeOrderTransaction,
      NumberingSystemCategoryTypeInvoice,
      NumberingSystemCategoryTypeStructure,
      NumberingSystemCategoryTypeStructureDeliveryGroup,

      // Numbering System Reference Items
      ProjectReference,
      /// <summary>
      /// The reference items run from ProjectReference at 132 to StructureCategoryAlias at 152;
      /// Seperator, UpdateInternalDate and UpdateInternalTime belong with them by their own comment
      /// but sit far away, at 266 to 268.
      /// </summary>
      SalesPersonAlias,
      CustomerId,
      OrderTransactionReference,
      BusinessId,
      FacilityId,
      Day,
      Month,
      QuarterNumber,
      LastDigitOfYear,
      Last2DigitsOfYear,
      Text1Value,
      Text2Value,
      Text3Value,
      TextValue,
      IdCharacter,
      Dash,
      SequenceNumber,
      OperatingCompanyId,
      StructureReference,
      StructureCategoryAlias,

      // ComponentCategoryType
      ComponentCategoryTypeComponent,
      /// <summary>
      /// ComponentCategoryTypeComponent is 153 and ComponentCategoryTypeSet is 154.
      /// </summary>
      ComponentCategoryTypeSet,

      // CallLogNoteType
      CallLogNoteTypeRevision,
      CallLogNoteTypeConversation,

      // CallLogCategory
      CallLogCategoryProject,
      /// <summary>
      /// The call log note types are 155 and 156, and the call log categories run 157 to 162.
      /// </summary>
      CallLogCategoryOrderTransaction,
      CallLogCategoryCompany,
      CallLogCategoryContact,
      CallLogCategoryEmployee,
      CallLogCategoryModelLibrary,

      //Time Display
      AmPmFormat,
      HourFormat,

      // Start Screens
      IShape,
      /// <summary>
      /// The start screen group runs from IShape at 165 to ScreenAtLastExit at 179.
      /// </summary>
      Flat,
      Rectangle,
      ShearPanels,
      BraceFramePanels,
      PortalColumns,
      ShearPanelAndPortal,
      Foundation,
      MyFavorites,
      Projects,
      MaterialManagement,
      Manufacturing,
      Reports,
      SystemAdministration,
      ScreenAtLastExit,

      // Associated Object
      AssociatedObject,
      Field,
      Object,

      // Sort Direction
      SortDirectionAscending,
      /// <summary>
      /// SortDirectionAscending is 183 and SortDirectionDescending is 184. They are separate from
      /// the SortCondition enum, whose Ascending is 1 and Descending is 2, so a cast between the
      /// two types does not map one onto the other.
      /// </summary>
      SortDirectionDescending,

      // Delivery Cost Method
      DeliveryArea,
      SalesArea,
      BothArea,

      //Merge Option
      KeepBoth,
      KeepExisting,
      Overwrite,

      // Business object field types
      BOFBooleanType,
      /// <summary>
      /// The BOF field types take 191 to 203, in yet another order than the attribute and constant
      /// groups, and they add Object, RichText, Binary and List kinds.
      /// </summary>
      BOFObjectType,
      BOFDecimalType,
      BOFTextType,
      BOFDateTimeType,
      BOFPercentageType,
      BOFCurrencyType,
      BOFRichTextType,
      BOFDateType,
      BOFBinaryType,
      BOFListType,
      BOFLengthType,
      BOFIntegerType,
      
      // Skills
      SkillsSales,
      /// <summary>
      /// The skills take 204 to 207, and DefaultRequiredProducts, alone in its group, is 208.
      /// </summary>
      SkillsDesigner,
      SkillsEstimator,
      SkillsDriver,

      // Requested Products
      DefaultRequiredProducts,

      //labor types
      LaborTypeAssembly,
      /// <summary>
      /// The labor types run 209 to 213 and the work types 214 to 216; LaborTypeDelivery and
      /// WorkTypeDelivery are two separate values.
      /// </summary>
      LaborTypeSetup,
      LaborTypeStaging,
      LaborTypeDelivery,
      LaborTypeOther,

      // Work Type
      WorkTypeDelivery,
      WorkTypeTable,
      WorkTypeSaw,

      // Delivery Cost Measurement Method 1
      UsingDesignQuantity,
      UsingManufacturingQuantity,

      // Usage Cost By Type
      ProductionRoof,
      ProductionFloor,
      ProductionWall,
      TrussSet,
      Level,

      // Bill of Materials by Mark
      Standard,
      Aggregate,
      Accumulated,

      // Bill of Materials Choices
      BOM_ShoppingCart,
      BOM_ShoppingCartGroup,
      BOM_MaterialGroup,

      // Deliver Cost By
      OrderedBy,
      /// <summary>
      /// DeliveryRoof, DeliveryFloor and DeliveryWall are distinct from ProductionRoof,
      /// ProductionFloor and ProductionWall at 219 to 221; the deliver-cost group runs 230 to 234.
      /// </summary>
      JobSuperintendent,
      DeliveryRoof,
      DeliveryFloor,
      DeliveryWall,

      // Order Note Type
      OrderNoteTypeSummary,
      OrderNoteTypeDelivery,

      // Corner Types
      Corner,
      Valley,
      Blocking,
      Hip,
      Mixed,


      // ProjectCategory
      ProjectCategoryTractMaster,
      /// <summary>
      /// This project category group runs 242 to 246. Similar names appended further down, such as
      /// ProjectCategoryMasterTract and ProjectCategoryTract, are separate members with their own
      /// values, not aliases of these.
      /// </summary>
      ProjectCategoryTractQuote,
      ProjectCategoryTractRelease,
      ProjectCategoryMultiFamilyQuote,
      ProjectCategoryMultiFamilyOrder,

      // Note Level
      NoteLevelProject,
      NoteLevelOrderTransaction,
      NoteLevelStructure,

      // Scheduled Date
      ScheduledDateDelivery,
      ScheduledDateProduction,

      // Reserved Period Type
      ServicingPeriod,

      // Multi-Family Phase Aliases
      MultiFamilyPhase,
      /// <summary>
      /// The multi-family phase aliases run 253 to 258 and the release aliases are 259 and 260,
      /// with MaxNumberOfResults100 following at 261.
      /// </summary>
      MultiFamilyBuilding,
      MultiFamilyBlock,
      MultiFamilyLevel,
      MultiFamilyFloor,
      MultiFamilyUnit,

      // Multi-Family Release Aliases
      MultiFamilyRelease,
      MultiFamilyDelivery,

      //MaximumNumberOfResults
      MaxNumberOfResults100,

      // StructureNoteType
      StructureNoteTypeSummary,
      /// <summary>
      /// StructureNoteTypeSummary is 262 and StructureNoteTypeDelivery is 263, which puts Byte at
      /// 264 and Custom at 265.
      /// </summary>
      StructureNoteTypeDelivery,

      // Data type of a whole number from 0 to 255 (the data-type range checks, part 122)
      Byte,
      // The note type of a custom order note (part 179), appended.
      Custom,
      // A separator and the internal update date and time of a numbering reference (part 137), appended.
      Seperator,
      /// <summary>
      /// Seperator is 266, so these two are 267 and 268.
      /// </summary>
      UpdateInternalDate,
      UpdateInternalTime,
      // The items the admin screens (part 135) name that have none above, appended; then the names they read for items above.
      Application_Global,
      /// <summary>
      /// Application_Global is 269. From here the members are ordered by name in two runs, so
      /// adding a new one in name order inside a run would renumber everything after it.
      /// </summary>
      ImportScheme_SetType_Lumber,
      ImportScheme_SetType_Plate,
      ImportScheme_SetType_PlateConfig,
      ImportScheme_SetType_Zones,
      NoteTypeBuildingDeliveryInstructions,
      NoteTypeTransportShopComments,
      ProjectCategory_WallPanel,
      SalesDeliveryAreaTypeDelivery,
      SalesDeliveryAreaTypeGeographic,
      SalesDeliveryAreaTypeSales,
      AggregatePropertyUnconsolidated,
      Ancillary,
      Cct,
      CctPlan,
      CctQuote,
      CompanyGroup,
      CurrentOrderTransactionReference,
      CurrentSalesTransactionStructureReference,
      CustomNote,
      CustomerConfiguredReleaseNumber,
      DeliveryDate_TY,
      DeliveryNote,
      DeliveryScheduleDate,
      Divider,
      IdentifyingPropertyUnconsolidated,
      Models,
      MultiFamilyApartment,
      MultiFamilyCommonInstance,
      MultiFamilyCondo,
      MultiFamilyIndividualInstances,
      MultiFamilyOrder,
      MultiFamilyQuote,
      MultiFamilySource,
      MultiFamilyTruss,
      OrderQuoteCustomer,
      OrderQuoteSalesPerson,
      OrderTransactionNamePortion,
      OverviewNote,
      ProductionDate_TY,
      ProductionScheduleDate,
      ProjectCategoryBuilderSubdivision,
      ProjectCategoryMasterTract,
      ProjectCategoryQuote,
      ProjectCategoryTract,
      ProjectCategoryTractMasterQuote,
      ProjectCategoryTractQuoteVersioned,
      ReferenceTypeCustomerCode,
      ReferenceTypeSalesPersonInitials,
      ReleaseTransaction,
      Repeating,
      Scheme,
      SetPackageDefault,
      SetTypeAdvancedWallPanel,
      SetTypeAggregate,
      SetTypeAggregateSnapIn,
      SetTypeCommercialJoist,
      SetTypeCommercialRafter,
      SetTypeJoist,
      SetTypeLoadBearingWall,
      SetTypeRegularGirder,
      SetTypeShearWall,
      SetTypeStandardBeam,
      SetTypeStreamLineBOMMaterialGroup,
      SetTypeStreamLineBOMShoppingCart,
      SetTypeStreamLineBOMShoppingCartGroup,
      Shear,
      StructureComments,
      StructureDeliveryInstructionNoteType,
      StructureSummaryNoteType,
      Tract,
      TractChildProject,
      TractHousePlans,
      TractLeadHouseDevelopment,
      TractMasterProject,
      TractMasters,
      TractProjectCategory,
      TractQuote,
      TractQuoteChildProject,
      TractQuoteMasterProject,
      TractQuotes,
      TractReleaseProject,
      TractReleases,
      TransactionStructureCategory,
      // The projects shell's names (part 182) in files that reach this type through an alias.
      MultiFamily,
      /// <summary>
      /// Spellings here differ in letter case from earlier members, such as MultifamilyMaster
      /// beside MultiFamilyPhase, and Enum.Parse without ignoreCase matches only the exact
      /// spelling.
      /// </summary>
      MultiFamilyEngineering,
      MultiFamilyStructural,
      MultiFamilyWithPhases,
      MultifamilyMaster,
      Structural,
      QuoteCategory_Tract,
      RoofTrussCommercialLayout,
      RoofTrussCommercialTrussInstallationLayout,
      RoofTrussLayoutCopiedFromIntegrityBOMorManuSheet,
      FloorIntegrationTractMultifamily,
      IntegrationMultiFamilyProjectSet,
      RoofIntegrationTractMultifamily,
      LormeNix_HV_Hardware,
      // Project categories whose transactions sit on levels (the project tree removes a deleted one from its level)
      Telescopic,
      Open,
      // The note kinds of a transaction and a structure, which the simple projects shell's notes (part 156) edit; appended.
      OrderTransactionSummaryNote,
      /// <summary>
      /// These note members are separate values from OrderNoteTypeSummary, StructureNoteTypeSummary
      /// and the other note kinds above, so converting between them needs an explicit mapping by
      /// name.
      /// </summary>
      OrderTransactionDeliveryMessage,
      StructureSummaryNote,
      StructureDeliveryNote,
      // The skills the scheduling screens' (part 183) personnel columns read that have none above: the contractor
      // qualification, and the CAD and electrical drawing skills; appended.
      QualificationContractor,
      /// <summary>
      /// These skills sit far from SkillsSales to SkillsDriver at 204 to 207, so a check for a
      /// skill by value range would miss them.
      /// </summary>
      DrawCad_Skill,
      DrawEE_Skill
   }
}
