/*
 * Translates a system selection list item's Guid identifier into the matching
 * ApplicationSelectionListItemType value through one fixed lookup table. The table is a private
 * static dictionary built once from pairs of SystemSelectionListItemIds members and enum members.
 * Map is the only way to reach it, and it only reads the table. Nothing writes to the dictionary
 * after its initializer runs, so concurrent calls to Map only ever read it. Callers need no setup
 * or call order, because the runtime builds the table before Map first uses it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
   /// <summary>
   /// Holds no instance state: the class is static and its only data is the read-only table below.
   /// To support a new system item, add one key and value pair to the initializer. Map picks the
   /// pair up with no other change.
   /// </summary>
   public static class SystemSelectionListIdToTypeMapper
   {
      /// <summary>
      /// Resolves an identifier by one hash lookup on Guid value equality. It never throws for an
      /// unknown id. For example, passing SystemSelectionListItemIds.Markup finds its pair and
      /// returns ApplicationSelectionListItemType.Markup. Passing a Guid that is not among the keys
      /// misses the lookup and returns ApplicationSelectionListItemType.Undefined. No entry in the
      /// table maps to Undefined, so a caller that gets Undefined back can conclude the id is not
      /// registered here.
      /// </summary>
      public static ApplicationSelectionListItemType Map(Guid id)
      {
         // On a miss, TryGetValue leaves toReturn at the enum's default zero value, which need not
         // be Undefined. The reassignment makes the fallback explicit instead of depending on
         // which member happens to hold zero.
         if (!_systemSelectionListIdToTypeDictionary.TryGetValue(id, out var toReturn))
            toReturn = ApplicationSelectionListItemType.Undefined;
         // Both branches reach this single return: the mapped type on a hit, or Undefined on a
         // miss.
         return toReturn;
      }

      /// <summary>
      /// The collection initializer calls Add once per pair, so every key must be distinct. A
      /// repeated SystemSelectionListItemIds member, or two members holding the same Guid, makes
      /// Add throw ArgumentException while the type is being initialized. That surfaces as a
      /// TypeInitializationException and leaves Map unusable for the rest of the process. The
      /// readonly modifier only stops the field from being reassigned, and the dictionary itself
      /// stays mutable. It is private and no member of this class adds or removes entries, so the
      /// contents stay fixed after construction. The blank lines and comments inside only group
      /// related pairs for reading. A Dictionary does not guarantee that enumeration follows
      /// insertion order, and lookups do not depend on the grouping.
      /// </summary>
      private static readonly IDictionary<Guid, ApplicationSelectionListItemType> _systemSelectionListIdToTypeDictionary = new Dictionary<Guid, ApplicationSelectionListItemType>
      {
         //System
         {SystemSelectionListItemIds.SkillsSales, ApplicationSelectionListItemType.SkillsSales},
         {SystemSelectionListItemIds.SkillsDesigner, ApplicationSelectionListItemType.SkillsDesigner},
         {SystemSelectionListItemIds.SkillsEstimator, ApplicationSelectionListItemType.SkillsEstimator},
         {SystemSelectionListItemIds.SkillsDriver, ApplicationSelectionListItemType.SkillsDriver},
         {SystemSelectionListItemIds.DefaultRequiredProducts, ApplicationSelectionListItemType.DefaultRequiredProducts},

         // System Gen.
         {SystemSelectionListItemIds.BOFBooleanType, ApplicationSelectionListItemType.BOFBooleanType},
         {SystemSelectionListItemIds.BOFObjectType, ApplicationSelectionListItemType.BOFObjectType},
         {SystemSelectionListItemIds.BOFDecimalType, ApplicationSelectionListItemType.BOFDecimalType},
         {SystemSelectionListItemIds.BOFTextType, ApplicationSelectionListItemType.BOFTextType},
         {SystemSelectionListItemIds.BOFDateTimeType, ApplicationSelectionListItemType.BOFDateTimeType},
         {SystemSelectionListItemIds.BOFPercentageType, ApplicationSelectionListItemType.BOFPercentageType},
         {SystemSelectionListItemIds.BOFCurrencyType, ApplicationSelectionListItemType.BOFCurrencyType},
         {SystemSelectionListItemIds.BOFRichTextType, ApplicationSelectionListItemType.BOFRichTextType},
         {SystemSelectionListItemIds.BOFDateType, ApplicationSelectionListItemType.BOFDateType},
         {SystemSelectionListItemIds.BOFBinaryType, ApplicationSelectionListItemType.BOFBinaryType},
         {SystemSelectionListItemIds.BOFListType, ApplicationSelectionListItemType.BOFListType},
         {SystemSelectionListItemIds.BOFLengthType, ApplicationSelectionListItemType.BOFLengthType},
         {SystemSelectionListItemIds.BOFIntegerType, ApplicationSelectionListItemType.BOFIntegerType},

         {SystemSelectionListItemIds.TextType, ApplicationSelectionListItemType.TextType},
         {SystemSelectionListItemIds.NumberType, ApplicationSelectionListItemType.NumberType},
         {SystemSelectionListItemIds.IndicatorType, ApplicationSelectionListItemType.IndicatorType},
         {SystemSelectionListItemIds.DateTimeType, ApplicationSelectionListItemType.DateTimeType},
         {SystemSelectionListItemIds.SelectionListType, ApplicationSelectionListItemType.SelectionListType},

         {SystemSelectionListItemIds.CostLevelTypeOrderTransaction, ApplicationSelectionListItemType.CostLevelTypeOrderTransaction},
         {SystemSelectionListItemIds.CostLevelTypeMultipleComponents, ApplicationSelectionListItemType.CostLevelTypeMultipleComponents},
         {SystemSelectionListItemIds.CostLevelTypeSingleComponent, ApplicationSelectionListItemType.CostLevelTypeSingleComponent},
         {SystemSelectionListItemIds.CostTypeTypeCost, ApplicationSelectionListItemType.CostTypeTypeCost},
         {SystemSelectionListItemIds.CostTypeTypeWork, ApplicationSelectionListItemType.CostTypeTypeWork},
         {SystemSelectionListItemIds.CostTypeTypeBoth, ApplicationSelectionListItemType.CostTypeTypeBoth},
         {SystemSelectionListItemIds.Markup, ApplicationSelectionListItemType.Markup},
         {SystemSelectionListItemIds.Discount, ApplicationSelectionListItemType.Discount},

         {SystemSelectionListItemIds.TransactionVersionTypeSummary, ApplicationSelectionListItemType.TransactionVersionTypeSummary},
         {SystemSelectionListItemIds.TransactionVersionTypeAll, ApplicationSelectionListItemType.TransactionVersionTypeAll},

         {SystemSelectionListItemIds.Customer, ApplicationSelectionListItemType.Customer},
         {SystemSelectionListItemIds.Supplier, ApplicationSelectionListItemType.Supplier},
         {SystemSelectionListItemIds.Architect, ApplicationSelectionListItemType.Architect},
         {SystemSelectionListItemIds.Engineer, ApplicationSelectionListItemType.Engineer},
         {SystemSelectionListItemIds.Other, ApplicationSelectionListItemType.Other},

         {SystemSelectionListItemIds.CreditStatusGood, ApplicationSelectionListItemType.CreditStatusGood},
         {SystemSelectionListItemIds.CreditStatusRestricted, ApplicationSelectionListItemType.CreditStatusRestricted},
         {SystemSelectionListItemIds.CreditStatusStopped, ApplicationSelectionListItemType.CreditStatusStopped},

         {SystemSelectionListItemIds.OrderedBy, ApplicationSelectionListItemType.OrderedBy},
         {SystemSelectionListItemIds.JobSuperintendent, ApplicationSelectionListItemType.JobSuperintendent},

         {SystemSelectionListItemIds.AttributeBoolean, ApplicationSelectionListItemType.AttributeBoolean},
         {SystemSelectionListItemIds.AttributeInteger, ApplicationSelectionListItemType.AttributeInteger},
         {SystemSelectionListItemIds.AttributeText, ApplicationSelectionListItemType.AttributeText},
         {SystemSelectionListItemIds.AttributeDecimal, ApplicationSelectionListItemType.AttributeDecimal},
         {SystemSelectionListItemIds.AttributeDate, ApplicationSelectionListItemType.AttributeDate},
         {SystemSelectionListItemIds.AttributeCurrency, ApplicationSelectionListItemType.AttributeCurrency},
         {SystemSelectionListItemIds.AttributePercentage, ApplicationSelectionListItemType.AttributePercentage},
         {SystemSelectionListItemIds.AttributeDateTime, ApplicationSelectionListItemType.AttributeDateTime},
         {SystemSelectionListItemIds.AttributeLength, ApplicationSelectionListItemType.AttributeLength},
         {SystemSelectionListItemIds.AttributeApplicationSelectionList, ApplicationSelectionListItemType.AttributeApplicationSelectionList},

         {SystemSelectionListItemIds.ProjectCyclingItemTypeNone, ApplicationSelectionListItemType.ProjectCyclingItemTypeNone},
         {SystemSelectionListItemIds.ProjectCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.ProjectCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.ProjectCyclingItemTypeEveryDay, ApplicationSelectionListItemType.ProjectCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.ProjectCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.ProjectCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.ProjectCyclingItemTypeEveryYear, ApplicationSelectionListItemType.ProjectCyclingItemTypeEveryYear},

         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypeNone, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypeNone},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerSalesmanAfterMaxNumber, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerSalesmanAfterMaxNumber},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerCustomerAfterMaxNumber, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerCustomerAfterMaxNumber},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerSalesmanPerMonth, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerSalesmanPerMonth},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerCustomerPerMonth, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerCustomerPerMonth},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypeEveryDay, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerSalesmanPerDay, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerSalesmanPerDay},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerCustomerPerDay, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerCustomerPerDay},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypeEveryYear, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypeEveryYear},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerSalesmanPerYear, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerSalesmanPerYear},
         {SystemSelectionListItemIds.OrderTransactionCyclingItemTypePerCustomerPerYear, ApplicationSelectionListItemType.OrderTransactionCyclingItemTypePerCustomerPerYear},

         {SystemSelectionListItemIds.InvoiceCyclingItemTypeNone, ApplicationSelectionListItemType.InvoiceCyclingItemTypeNone},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerOTReference, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerOTReference},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.InvoiceCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerSalesmanAfterMaxNumber, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerSalesmanAfterMaxNumber},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerCustomerAfterMaxNumber, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerCustomerAfterMaxNumber},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerOTReferenceAfterMaxNumber, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerOTReferenceAfterMaxNumber},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.InvoiceCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerSalesmanPerMonth, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerSalesmanPerMonth},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerCustomerPerMonth, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerCustomerPerMonth},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerOTReferencePerMonth, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerOTReferencePerMonth},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypeEveryDay, ApplicationSelectionListItemType.InvoiceCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerSalesmanPerDay, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerSalesmanPerDay},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerCustomerPerDay, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerCustomerPerDay},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerOTReferencePerDay, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerOTReferencePerDay},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypeEveryYear, ApplicationSelectionListItemType.InvoiceCyclingItemTypeEveryYear},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerSalesmanPerYear, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerSalesmanPerYear},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerCustomerPerYear, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerCustomerPerYear},
         {SystemSelectionListItemIds.InvoiceCyclingItemTypePerOTReferencePerYear, ApplicationSelectionListItemType.InvoiceCyclingItemTypePerOTReferencePerYear},

         {SystemSelectionListItemIds.ProjectDeliveryGroupCyclingItemTypeNone, ApplicationSelectionListItemType.ProjectDeliveryGroupCyclingItemTypeNone},
         {SystemSelectionListItemIds.ProjectDeliveryGroupCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.ProjectDeliveryGroupCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.ProjectDeliveryGroupCyclingItemTypeEveryDay, ApplicationSelectionListItemType.ProjectDeliveryGroupCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.ProjectDeliveryGroupCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.ProjectDeliveryGroupCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.ProjectDeliveryGroupCyclingItemTypeEveryYear, ApplicationSelectionListItemType.ProjectDeliveryGroupCyclingItemTypeEveryYear},

         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypeNone, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypeNone},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerOTReference, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerOTReference},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerSalesmanAfterMaxNumber, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerSalesmanAfterMaxNumber},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerCustomerAfterMaxNumber, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerCustomerAfterMaxNumber},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerOTReferenceAfterMaxNumber, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerOTReferenceAfterMaxNumber},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerSalesmanPerMonth, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerSalesmanPerMonth},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerCustomerPerMonth, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerCustomerPerMonth},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerOTReferencePerMonth, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerOTReferencePerMonth},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypeEveryDay, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerSalesmanPerDay, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerSalesmanPerDay},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerCustomerPerDay, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerCustomerPerDay},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerOTReferencePerDay, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerOTReferencePerDay},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypeEveryYear, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypeEveryYear},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerSalesmanPerYear, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerSalesmanPerYear},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerCustomerPerYear, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerCustomerPerYear},
         {SystemSelectionListItemIds.StructureDeliveryGroupCyclingItemTypePerOTReferencePerYear, ApplicationSelectionListItemType.StructureDeliveryGroupCyclingItemTypePerOTReferencePerYear},

         {SystemSelectionListItemIds.StructureCyclingItemTypeNone, ApplicationSelectionListItemType.StructureCyclingItemTypeNone},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerOTReference, ApplicationSelectionListItemType.StructureCyclingItemTypePerOTReference},
         {SystemSelectionListItemIds.StructureCyclingItemTypeMaxNumber, ApplicationSelectionListItemType.StructureCyclingItemTypeMaxNumber},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerSalesmanAfterMaxNumber, ApplicationSelectionListItemType.StructureCyclingItemTypePerSalesmanAfterMaxNumber},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerCustomerAfterMaxNumber, ApplicationSelectionListItemType.StructureCyclingItemTypePerCustomerAfterMaxNumber},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerOTReferenceAfterMaxNumber, ApplicationSelectionListItemType.StructureCyclingItemTypePerOTReferenceAfterMaxNumber},
         {SystemSelectionListItemIds.StructureCyclingItemTypeEveryMonth, ApplicationSelectionListItemType.StructureCyclingItemTypeEveryMonth},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerSalesmanPerMonth, ApplicationSelectionListItemType.StructureCyclingItemTypePerSalesmanPerMonth},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerCustomerPerMonth, ApplicationSelectionListItemType.StructureCyclingItemTypePerCustomerPerMonth},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerOTReferencePerMonth, ApplicationSelectionListItemType.StructureCyclingItemTypePerOTReferencePerMonth},
         {SystemSelectionListItemIds.StructureCyclingItemTypeEveryDay, ApplicationSelectionListItemType.StructureCyclingItemTypeEveryDay},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerSalesmanPerDay, ApplicationSelectionListItemType.StructureCyclingItemTypePerSalesmanPerDay},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerCustomerPerDay, ApplicationSelectionListItemType.StructureCyclingItemTypePerCustomerPerDay},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerOTReferencePerDay, ApplicationSelectionListItemType.StructureCyclingItemTypePerOTReferencePerDay},
         {SystemSelectionListItemIds.StructureCyclingItemTypeEveryYear, ApplicationSelectionListItemType.StructureCyclingItemTypeEveryYear},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerSalesmanPerYear, ApplicationSelectionListItemType.StructureCyclingItemTypePerSalesmanPerYear},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerCustomerPerYear, ApplicationSelectionListItemType.StructureCyclingItemTypePerCustomerPerYear},
         {SystemSelectionListItemIds.StructureCyclingItemTypePerOTReferencePerYear, ApplicationSelectionListItemType.StructureCyclingItemTypePerOTReferencePerYear},

         {SystemSelectionListItemIds.NumberingSystemSchemeTypeCreateNewReference, ApplicationSelectionListItemType.NumberingSystemSchemeTypeCreateNewReference},
         {SystemSelectionListItemIds.NumberingSystemSchemeTypeKeepReferenceUnchanged, ApplicationSelectionListItemType.NumberingSystemSchemeTypeKeepReferenceUnchanged},
         {SystemSelectionListItemIds.NumberingSystemSchemeTypeKeepSequenceNumberOnly, ApplicationSelectionListItemType.NumberingSystemSchemeTypeKeepSequenceNumberOnly},
         {SystemSelectionListItemIds.NumberingSystemSchemeTypeChangeIDCharacterOnly, ApplicationSelectionListItemType.NumberingSystemSchemeTypeChangeIDCharacterOnly},

         {SystemSelectionListItemIds.NumberingSystemCategoryTypeProject, ApplicationSelectionListItemType.NumberingSystemCategoryTypeProject},
         {SystemSelectionListItemIds.NumberingSystemCategoryTypeOrderTransaction, ApplicationSelectionListItemType.NumberingSystemCategoryTypeOrderTransaction},
         {SystemSelectionListItemIds.NumberingSystemCategoryTypeInvoice, ApplicationSelectionListItemType.NumberingSystemCategoryTypeInvoice},
         {SystemSelectionListItemIds.NumberingSystemCategoryTypeProjectDeliveryGroup, ApplicationSelectionListItemType.NumberingSystemCategoryTypeProjectDeliveryGroup},
         {SystemSelectionListItemIds.NumberingSystemCategoryTypeStructureDeliveryGroup, ApplicationSelectionListItemType.NumberingSystemCategoryTypeStructureDeliveryGroup},
         {SystemSelectionListItemIds.NumberingSystemCategoryTypeStructure, ApplicationSelectionListItemType.NumberingSystemCategoryTypeStructure},

         {SystemSelectionListItemIds.SequenceNumber, ApplicationSelectionListItemType.SequenceNumber},
         {SystemSelectionListItemIds.Day, ApplicationSelectionListItemType.Day},
         {SystemSelectionListItemIds.ProjectReference, ApplicationSelectionListItemType.ProjectReference},
         {SystemSelectionListItemIds.Last2DigitsOfYear, ApplicationSelectionListItemType.Last2DigitsOfYear},
         {SystemSelectionListItemIds.OperatingCompanyId, ApplicationSelectionListItemType.OperatingCompanyId},
         {SystemSelectionListItemIds.BusinessId, ApplicationSelectionListItemType.BusinessId},
         {SystemSelectionListItemIds.Text1Value, ApplicationSelectionListItemType.Text1Value},
         {SystemSelectionListItemIds.Text2Value, ApplicationSelectionListItemType.Text2Value},
         {SystemSelectionListItemIds.TextValue, ApplicationSelectionListItemType.TextValue},
         {SystemSelectionListItemIds.Month, ApplicationSelectionListItemType.Month},
         {SystemSelectionListItemIds.QuarterNumber, ApplicationSelectionListItemType.QuarterNumber},
         {SystemSelectionListItemIds.FacilityId, ApplicationSelectionListItemType.FacilityId},
         {SystemSelectionListItemIds.IdCharacter, ApplicationSelectionListItemType.IdCharacter},
         {SystemSelectionListItemIds.CustomerId, ApplicationSelectionListItemType.CustomerId},
         {SystemSelectionListItemIds.OrderTransactionReference, ApplicationSelectionListItemType.OrderTransactionReference},
         {SystemSelectionListItemIds.Text3Value, ApplicationSelectionListItemType.Text3Value},
         {SystemSelectionListItemIds.SalesPersonAlias, ApplicationSelectionListItemType.SalesPersonAlias},
         {SystemSelectionListItemIds.LastDigitOfYear, ApplicationSelectionListItemType.LastDigitOfYear},
         {SystemSelectionListItemIds.StructureReference, ApplicationSelectionListItemType.StructureReference},
         {SystemSelectionListItemIds.StructureCategoryAlias, ApplicationSelectionListItemType.StructureCategoryAlias},

         {SystemSelectionListItemIds.ComponentCategoryTypeComponent, ApplicationSelectionListItemType.ComponentCategoryTypeComponent},
         {SystemSelectionListItemIds.ComponentCategoryTypeSet, ApplicationSelectionListItemType.ComponentCategoryTypeSet},

         {SystemSelectionListItemIds.CallLogNoteTypeRevision, ApplicationSelectionListItemType.CallLogNoteTypeRevision},
         {SystemSelectionListItemIds.CallLogNoteTypeConversation, ApplicationSelectionListItemType.CallLogNoteTypeConversation},
         {SystemSelectionListItemIds.CallLogCategoryCompany, ApplicationSelectionListItemType.CallLogCategoryCompany},
         {SystemSelectionListItemIds.CallLogCategoryContact, ApplicationSelectionListItemType.CallLogCategoryContact},
         {SystemSelectionListItemIds.CallLogCategoryEmployee, ApplicationSelectionListItemType.CallLogCategoryEmployee},
         {SystemSelectionListItemIds.CallLogCategoryModelLibrary, ApplicationSelectionListItemType.CallLogCategoryModelLibrary},
         {SystemSelectionListItemIds.CallLogCategoryProject, ApplicationSelectionListItemType.CallLogCategoryProject},
         {SystemSelectionListItemIds.CallLogCategoryOrderTransaction, ApplicationSelectionListItemType.CallLogCategoryOrderTransaction},

         {SystemSelectionListItemIds.AmPmFormat, ApplicationSelectionListItemType.AmPmFormat},
         {SystemSelectionListItemIds.HourFormat, ApplicationSelectionListItemType.HourFormat},

         {SystemSelectionListItemIds.MyFavorites, ApplicationSelectionListItemType.MyFavorites},
         {SystemSelectionListItemIds.Projects, ApplicationSelectionListItemType.Projects},
         {SystemSelectionListItemIds.MaterialManagement, ApplicationSelectionListItemType.MaterialManagement},
         {SystemSelectionListItemIds.Manufacturing, ApplicationSelectionListItemType.Manufacturing},
         {SystemSelectionListItemIds.Reports, ApplicationSelectionListItemType.Reports},
         {SystemSelectionListItemIds.SystemAdministration, ApplicationSelectionListItemType.SystemAdministration},

         {SystemSelectionListItemIds.ScreenAtLastExit, ApplicationSelectionListItemType.ScreenAtLastExit},

         {SystemSelectionListItemIds.AssociatedObject, ApplicationSelectionListItemType.AssociatedObject},
         {SystemSelectionListItemIds.Field, ApplicationSelectionListItemType.Field},
         {SystemSelectionListItemIds.Object, ApplicationSelectionListItemType.Object},

         {SystemSelectionListItemIds.SortDirectionAscending, ApplicationSelectionListItemType.SortDirectionAscending},
         {SystemSelectionListItemIds.SortDirectionDescending, ApplicationSelectionListItemType.SortDirectionDescending},

         {SystemSelectionListItemIds.SalesArea,ApplicationSelectionListItemType.SalesArea},
         {SystemSelectionListItemIds.DeliveryArea,ApplicationSelectionListItemType.DeliveryArea},
         {SystemSelectionListItemIds.BothArea,ApplicationSelectionListItemType.BothArea},

         {SystemSelectionListItemIds.IShape, ApplicationSelectionListItemType.IShape},
         {SystemSelectionListItemIds.Flat, ApplicationSelectionListItemType.Flat},
         {SystemSelectionListItemIds.Rectangle, ApplicationSelectionListItemType.Rectangle},
         {SystemSelectionListItemIds.Foundation, ApplicationSelectionListItemType.Foundation},
         {SystemSelectionListItemIds.ShearPanels, ApplicationSelectionListItemType.ShearPanels},
         {SystemSelectionListItemIds.BraceFramePanels, ApplicationSelectionListItemType.BraceFramePanels},
         {SystemSelectionListItemIds.PortalColumns, ApplicationSelectionListItemType.PortalColumns},
         {SystemSelectionListItemIds.ShearPanelAndPortal, ApplicationSelectionListItemType.ShearPanelAndPortal},

         {SystemSelectionListItemIds.KeepBoth, ApplicationSelectionListItemType.KeepBoth},
         {SystemSelectionListItemIds.KeepExisting, ApplicationSelectionListItemType.KeepExisting},
         {SystemSelectionListItemIds.Overwrite, ApplicationSelectionListItemType.Overwrite},

         {SystemSelectionListItemIds.LaborTypeAssembly, ApplicationSelectionListItemType.LaborTypeAssembly},
         {SystemSelectionListItemIds.LaborTypeSetup, ApplicationSelectionListItemType.LaborTypeSetup},
         {SystemSelectionListItemIds.LaborTypeStaging, ApplicationSelectionListItemType.LaborTypeStaging},
         {SystemSelectionListItemIds.LaborTypeOther, ApplicationSelectionListItemType.LaborTypeOther},
         {SystemSelectionListItemIds.LaborTypeDelivery, ApplicationSelectionListItemType.LaborTypeDelivery},

         {SystemSelectionListItemIds.WorkTypeDelivery, ApplicationSelectionListItemType.WorkTypeDelivery},
         {SystemSelectionListItemIds.WorkTypeTable, ApplicationSelectionListItemType.WorkTypeTable},
         {SystemSelectionListItemIds.WorkTypeSaw, ApplicationSelectionListItemType.WorkTypeSaw},

         {SystemSelectionListItemIds.UsingDesignQuantity, ApplicationSelectionListItemType.UsingDesignQuantity},
         {SystemSelectionListItemIds.UsingManufacturingQuantity, ApplicationSelectionListItemType.UsingManufacturingQuantity},
         {SystemSelectionListItemIds.ProductionRoof, ApplicationSelectionListItemType.ProductionRoof},
         {SystemSelectionListItemIds.ProductionFloor, ApplicationSelectionListItemType.ProductionFloor},
         {SystemSelectionListItemIds.ProductionWall, ApplicationSelectionListItemType.ProductionWall},

         {SystemSelectionListItemIds.TrussSet, ApplicationSelectionListItemType.TrussSet},
         {SystemSelectionListItemIds.Level, ApplicationSelectionListItemType.Level},
         {SystemSelectionListItemIds.Standard, ApplicationSelectionListItemType.Standard},
         {SystemSelectionListItemIds.Aggregate, ApplicationSelectionListItemType.Aggregate},
         {SystemSelectionListItemIds.Accumulated, ApplicationSelectionListItemType.Accumulated},
         {SystemSelectionListItemIds.BOM_ShoppingCart, ApplicationSelectionListItemType.BOM_ShoppingCart},
         {SystemSelectionListItemIds.BOM_ShoppingCartGroup, ApplicationSelectionListItemType.BOM_ShoppingCartGroup},
         {SystemSelectionListItemIds.BOM_MaterialGroup, ApplicationSelectionListItemType.BOM_MaterialGroup},

         {SystemSelectionListItemIds.DeliveryRoof, ApplicationSelectionListItemType.DeliveryRoof},
         {SystemSelectionListItemIds.DeliveryFloor, ApplicationSelectionListItemType.DeliveryFloor},
         {SystemSelectionListItemIds.DeliveryWall, ApplicationSelectionListItemType.DeliveryWall},

         {SystemSelectionListItemIds.OrderNoteTypeSummary, ApplicationSelectionListItemType.OrderNoteTypeSummary},
         {SystemSelectionListItemIds.OrderNoteTypeDelivery, ApplicationSelectionListItemType.OrderNoteTypeDelivery},

         {SystemSelectionListItemIds.Hip, ApplicationSelectionListItemType.Hip},
         {SystemSelectionListItemIds.Valley, ApplicationSelectionListItemType.Valley},
         {SystemSelectionListItemIds.Blocking, ApplicationSelectionListItemType.Blocking},
         {SystemSelectionListItemIds.Corner, ApplicationSelectionListItemType.Corner},
         {SystemSelectionListItemIds.Mixed, ApplicationSelectionListItemType.Mixed},

         {SystemSelectionListItemIds.ProjectCategoryTractMaster, ApplicationSelectionListItemType.ProjectCategoryTractMaster},
         {SystemSelectionListItemIds.ProjectCategoryTractQuote, ApplicationSelectionListItemType.ProjectCategoryTractQuote},
         {SystemSelectionListItemIds.ProjectCategoryTractRelease, ApplicationSelectionListItemType.ProjectCategoryTractRelease},
         {SystemSelectionListItemIds.ProjectCategoryMultiFamilyQuote, ApplicationSelectionListItemType.ProjectCategoryMultiFamilyQuote},
         {SystemSelectionListItemIds.ProjectCategoryMultiFamilyOrder, ApplicationSelectionListItemType.ProjectCategoryMultiFamilyOrder},

         {SystemSelectionListItemIds.NoteLevelProject, ApplicationSelectionListItemType.NoteLevelProject},
         {SystemSelectionListItemIds.NoteLevelOrderTransaction, ApplicationSelectionListItemType.NoteLevelOrderTransaction},
         {SystemSelectionListItemIds.NoteLevelStructure,ApplicationSelectionListItemType.NoteLevelStructure},
      
         {SystemSelectionListItemIds.ScheduledDateDelivery, ApplicationSelectionListItemType.ScheduledDateDelivery},
         {SystemSelectionListItemIds.ScheduledDateProduction, ApplicationSelectionListItemType.ScheduledDateProduction},

         {SystemSelectionListItemIds.ServicingPeriod, ApplicationSelectionListItemType.ServicingPeriod},

         {SystemSelectionListItemIds.MultiFamilyPhase,ApplicationSelectionListItemType.MultiFamilyPhase},
         {SystemSelectionListItemIds.MultiFamilyBuilding, ApplicationSelectionListItemType.MultiFamilyBuilding},
         {SystemSelectionListItemIds.MultiFamilyBlock, ApplicationSelectionListItemType.MultiFamilyBlock},
         {SystemSelectionListItemIds.MultiFamilyLevel, ApplicationSelectionListItemType.MultiFamilyLevel},
         {SystemSelectionListItemIds.MultiFamilyUnit, ApplicationSelectionListItemType.MultiFamilyUnit},
         {SystemSelectionListItemIds.MultiFamilyFloor, ApplicationSelectionListItemType.MultiFamilyFloor},
         {SystemSelectionListItemIds.MultiFamilyRelease, ApplicationSelectionListItemType.MultiFamilyRelease},
         {SystemSelectionListItemIds.MultiFamilyDelivery, ApplicationSelectionListItemType.MultiFamilyDelivery},
         
         {SystemSelectionListItemIds.MaxNumberOfResults100, ApplicationSelectionListItemType.MaxNumberOfResults100},

         {SystemSelectionListItemIds.StructureNoteTypeSummary, ApplicationSelectionListItemType.StructureNoteTypeSummary},
         {SystemSelectionListItemIds.StructureNoteTypeDelivery, ApplicationSelectionListItemType.StructureNoteTypeDelivery}
      };
   }
}
