/*
 * Usage kinds numbered upward from Variable at zero, so each value is the member's position:
 * Formula is 2 and QueryEventResolutions is 28. Inserting a member anywhere but the end renumbers
 * every member after it.
 */
namespace LormeNix.Common.BusinessEntities
{
    public enum CalculationUsageType
    {
        /// <summary>
        /// The explicit zero makes Variable the value of any unset field of this type.
        /// </summary>
        Variable = 0,
        Method,
        Formula,
        UserDefinedField,
        StandardItemList,
        LaborCalculation,
        Calendar,
        ScheduledEvent,
        Facility,
        SalesDeliveryArea,
        Trigger,
        Shortcut,
        Item,
        Service,
        StructureProperty,
        CompositeMember,
        UserDefinedMaterialProperty,
        AccumulationRule,
        Search,
        Gadget,
        NavigationalFilter,
        ReportingGadget,
        MobileGadget,
        PortalGadget,
        Report,
        ReportBlock,
        TrackingPoint,
        ProductionFileDeliveryDate,
        // The query kinds that the constant usage list of part 083 names; appended.
        QueryEventResolutions,
        QueryWorkOrderOperationColumns,
        QueryCalculatedEventData,
        QueryConditionalFormattingColumns,
        QueryReportLayoutTemplates
    }
}
