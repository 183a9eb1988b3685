/*
 * Holds one settable job portal reference, and lets the ReportingTestSuite assembly reach this
 * assembly's internal types.
 */
using System.Runtime.CompilerServices;
using Daldaren.ServiceInterfaces;

[assembly:InternalsVisibleTo("ReportingTestSuite")] 

// ReSharper disable InconsistentNaming

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public class JobPortalWrapper
    {
        public IJobPortalEx JobPortal { get; set; } 
    }
}
