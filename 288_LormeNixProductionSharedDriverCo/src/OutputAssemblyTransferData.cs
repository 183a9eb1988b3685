/*
 * Holds one job's data for transfer to production output: job and design details as strings, plus
 * lists of assemblies, task item groups, cutting member groups, materials and bundles. The default
 * constructor starts every list empty and most strings as empty text. The copy constructor, which
 * Clone calls, copies the strings directly and rebuilds each list by cloning its records.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputAssemblyTransferData : IOutputAssemblyTransferData
    {
        /// <summary>
        /// FileDateTime and ProjectName are not set here, so they stay null until assigned, unlike
        /// the other strings.
        /// </summary>
        public OutputAssemblyTransferData()
        {
            AssemblyList = new List<IOutputAssemblyRecord>();
            BuildingName = string.Empty;
            Customer = string.Empty;
            DesignerPerson = string.Empty;
            DesignSoftware = string.Empty;
            DisplayUnitFormat = string.Empty;
            JobId = string.Empty;
            JobName = string.Empty;
            DesignFile = string.Empty;
            OutputFile = string.Empty;
            // Defaults to a whole-job scope; callers change TransferScope to narrow it.
            TransferScope = OutputTaskScope.Job;
            TaskItemGroupsList = new List<IOutputTaskItemsGroup>();
            TaskMemberGroupsList = new List<IOutputCuttingMembersGroup>();
            MaterialList = new List<IOutputMaterialRecord>();
            BundleList = new List<IOutputBundleRecord>();
        }
        /// <summary>
        /// Used by Clone; the source is read directly, so a null argument throws a
        /// NullReferenceException.
        /// </summary>
        public OutputAssemblyTransferData(OutputAssemblyTransferData assemblyTransferData)
        {
            BuildingName = assemblyTransferData.BuildingName;
            Customer = assemblyTransferData.Customer;
            DesignerPerson = assemblyTransferData.DesignerPerson;
            DesignSoftware = assemblyTransferData.DesignSoftware;
            DisplayUnitFormat = assemblyTransferData.DisplayUnitFormat;
            FileDateTime = assemblyTransferData.FileDateTime;
            JobId = assemblyTransferData.JobId;
            JobName = assemblyTransferData.JobName;
            ProjectName = assemblyTransferData.ProjectName;
            DesignFile = assemblyTransferData.DesignFile;
            OutputFile = assemblyTransferData.OutputFile;
            TransferScope = assemblyTransferData.TransferScope;
            // Each list is rebuilt as a new List with every record made by that record's own
            // Clone, so changing the copy leaves the source untouched; a null source list stays
            // null, and a null element would throw.
            AssemblyList = assemblyTransferData.AssemblyList?.Select(assembly => assembly.Clone()).ToList();
            TaskItemGroupsList = assemblyTransferData.TaskItemGroupsList?.Select(item => item.Clone()).ToList();
            TaskMemberGroupsList = assemblyTransferData.TaskMemberGroupsList?.Select(member => member.Clone()).ToList();
            MaterialList = assemblyTransferData.MaterialList?.Select(material => material.Clone()).ToList();
            BundleList = assemblyTransferData.BundleList?.Select(bundle => bundle.Clone()).ToList();
        }

        public string BuildingName { get; set; }
        public string Customer { get; set; }
        public string DesignerPerson { get; set; }
        public string DesignSoftware { get; set; }
        public string DisplayUnitFormat { get; set; }
        public string FileDateTime { get; set; }
        public string JobId { get; set; }
        public string JobName { get; set; }
        public string ProjectName { get; set; }
        public string DesignFile { get; set; }
        public string OutputFile { get; set; }
        /// <summary>
        /// Declared as IEnumerable, so callers can assign any sequence; a lazy query is enumerated
        /// again each time it is read until Clone turns it into a List.
        /// </summary>
        public IEnumerable<IOutputAssemblyRecord> AssemblyList { get; set; }
        public OutputTaskScope TransferScope { get; set; }
        public IEnumerable<IOutputCuttingMembersGroup> TaskMemberGroupsList { get; set; }
        public IEnumerable<IOutputTaskItemsGroup> TaskItemGroupsList { get; set; }
        public IEnumerable<IOutputMaterialRecord> MaterialList { get; set; }
        public IEnumerable<IOutputBundleRecord> BundleList { get; set; }

        /// <summary>
        /// Returns a deep copy through the copy constructor.
        /// </summary>
        public IOutputAssemblyTransferData Clone()
        {
            return new OutputAssemblyTransferData(this);
        }
    }
}
