/*
 * Manages mappings of logical printers to physical printers. Two lookup custom functions are
 * dispatched to the data access class, and a static check confirms that a mapping's physical
 * printer name matches a printer installed on the machine running this code. That check uses
 * InstalledPrinterNames from System.Drawing.Printing and does not touch the data access class.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.DataAccess.Printers;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace LormeNix.Reporting.BusinessLogic.Printers
{
    public class OutputPrinterMappingBC : RootEntityBC<OutputPrinterMapping>
    {
        public enum CustomFunction
        {
            GetByOwnerId,
            GetBestPrinterName
        }

        private OutputPrinterMappingDAC MyDAC => (OutputPrinterMappingDAC)DAC;


        /// <summary>
        /// Each read queries the installed printers again and returns a new array, which is empty
        /// when none are installed.
        /// </summary>
        public static IList<string> InstalledPrinterNames
        {
            get
            {
                PrinterSettings.StringCollection pcPrinters = PrinterSettings.InstalledPrinters;
                string[] printerNames = new string[pcPrinters.Count];
                // Skips the copy when no printers are installed, leaving a zero-length array.
                if (pcPrinters.Count > 0)
                {
                    pcPrinters.CopyTo(printerNames, 0);
                }
                return printerNames;
            }
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)(object)customFunction, parameters);
        }

        /// <summary>
        /// Callers using this public typed overload bypass VerifyCustomFunction. Unknown values
        /// reach VerifyNotImplementedFunction and return null.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetByOwnerId:
                    // Both owner ids may be null.
                    VerifyParameters<Guid?, Guid?>(customFunction, parameters);
                    result = MyDAC.GetByOwnerId((Guid?)parameters[0], (Guid?)parameters[1]);
                    break;
                case CustomFunction.GetBestPrinterName:
                    // The first id is a required non-null Guid, and the other two may be null.
                    VerifyParameters<Guid, Guid?, Guid?>(customFunction, parameters);
                    result = MyDAC.GetBestPrinterName((Guid)parameters[0], (Guid?)parameters[1], (Guid?)parameters[2]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        /// <summary>
        /// blankMappingValid decides whether a null or empty physical printer is acceptable; when
        /// it is true, a blank mapping returns an empty list.
        /// </summary>
        public static List<BrokenRule> ValidatePrinterMapping(OutputPrinterMapping entity, bool blankMappingValid)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (string.IsNullOrEmpty(entity.PhysicalPrinter))
            {
                if (!blankMappingValid)
                {
                    brokenRules.Add(new BrokenRule(entity, "PhysicalPrinter", ReportingResourceHelper.GetResourceString("OutputLogicalPrinterMapping_Blank")));
                }
            }
            else
            {
                bool isValid = false;
                IList<string> installedPrinters = InstalledPrinterNames;
                for (int i = 0; i < installedPrinters.Count; i++)
                {
                    // Uses exact, case-sensitive string equality, so "Printer1" does not match an
                    // installed "printer1".
                    if (entity.PhysicalPrinter == installedPrinters[i])
                    {
                        isValid = true;
                        break;
                    }
                }
                // Adds one rule when no installed printer name matches.
                if (!isValid)
                {
                    brokenRules.Add(new BrokenRule(entity, "PhysicalPrinter", ReportingResourceHelper.GetResourceString("OutputLogicalPrinterMapping_NotExists")));
                }
            }
            return brokenRules;
        }
    }
}
