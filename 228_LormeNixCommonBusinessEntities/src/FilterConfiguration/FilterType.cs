using System.ComponentModel.DataAnnotations;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    [PersistentlySerializable]
    [System.Flags]
    public enum FilterType : long
    {
        /// <summary>
        /// Hidden from generated UI fields; the values are bits, so a filter may combine several
        /// types.
        /// </summary>
        [Display(AutoGenerateField = false)]
        Query = 1,
        Gadget = 2,
        Navigational = 4,
        Reporting = 8,
        ConditionalFormatting = 16,
        Tract = 32,
        Mobile = 64,
        Portal = 128,
        // The filter kinds that the constant usage list of part 083 tests; appended.
        EventResolution = 256,
        WorkOrderOperationColumn = 512,
        CalculatedEventData = 1024,
        ReportLayoutTemplate = 2048,
        // The filter kinds that the mobile searches of part 128 combine; appended.
        Layout = 4096,
        Saved = 8192,
        Custom = 16384,
        Prism = 32768,
        // The filter kinds that part 135's conditions builder gives its packets; appended.
        MaterialFilter = 65536,
        ListResultFilter = 131072,
        // The filter kinds that part 028's dashboard names; appended.
        Private = 262144,
        Public = 524288,
        System = 1048576,
        RuleBookQuery = 2097152,
        PickList = 4194304,
        MemberGroups = 8388608,
        FourDView = 16777216,
        Data = 33554432,
        AnalysisBuilder = 67108864,
        None = 0,
        // The filter kinds that the projects shell's tract screens (part 182) save and load: a
        // filter given as SQL, the query property filter and the project export filter; appended.
        DynamicSQL = 134217728,
        QueryProperty = 268435456,
        ProjectExportFilter = 536870912,
        // The filter of the archive and purge jobs dialog (part 182); appended, the last bit an int holds.
        ArchivePurgeJobs = 1073741824,
        // The filter kinds of the management metadata API's searches (part 153): functions, designer
        // files, attachment files and distributed executions; appended past the int's bits (the enum is long).
        Function = 1L << 31,
        DesignerFile = 1L << 32,
        AttachmentFile = 1L << 33,
        DistributedExecution = 1L << 34
    }
}
