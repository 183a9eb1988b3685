using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// indicates how the printer for output is selected.
    /// </summary>
    public enum PrinterSelectionType
    {
        /// <summary>
        /// Members carry no explicit values, so they number from zero in declaration order;
        /// inserting or reordering changes stored or compared values.
        /// </summary>
        [ResourceDescription("PrinterSelectionType_UseTheWindowsDefaultPrinter", typeof(Resources))] UseTheWindowsDefaultPrinter,
        [ResourceDescription("PrinterSelectionType_UseASpecificPrinter", typeof(Resources))] UseASpecificPrinter,
        /// <summary>
        /// Display text for each member comes from the named resource key, as its description.
        /// </summary>
        [ResourceDescription("PrinterSelectionType_AnyPrinterThatSupports", typeof(Resources))] AnyPrinterThatSupports,
        [ResourceDescription("PrinterSelectionType_UseASpecificLogicalPrinter", typeof(Resources))] UseASpecificLogicalPrinter,
        [ResourceDescription("PrinterSelectionType_PromptUserForPrinter", typeof(Resources))] PromptUserForPrinter,
        [ResourceDescription("PrinterSelectionType_AnyPrinterThatMatches", typeof(Resources))] AnyPrinterThatMatches
    }
}
