// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System.Collections.Generic;
using LormeNix.ProductionShared.Driver.ConstructionData.MPSRecordFile;
using LormeNix.ProductionShared.Driver.Utilities.DimensionMaths;
using LormeNix.ProductionShared.Driver.Utilities.GeneralUtilities;

namespace LormeNix.ProductionShared.Driver.ConstructionData.Assemblies
{
    /// <summary>The trusses and panels of a job, as its assembly record file lists them.</summary>
    public class AssemblyStore
    {
        public List<Assembly> TrussPanelAssemblies { get; set; } = new List<Assembly>();

        public void SetFromMPSRecord(MPSFile mpsFile)
        {
            TrussPanelAssemblies = new List<Assembly>(mpsFile.Assemblies);
        }
    }

    /// <summary>One truss or panel; lengths in millimetres.</summary>
    public class Assembly
    {
        public AssemblyType TrussPanelType { get; set; }

        public string NameExternal { get; set; }

        public string JobName { get; set; }

        public int NumberToBeMade { get; set; }

        public int NumberOfMade { get; set; }

        public int NumberOfPlies { get; set; }

        public double Span { get; set; }

        public double Height { get; set; }

        public double Weight { get; set; }

        public List<AssemblyMember> ElevationMembers { get; set; } = new List<AssemblyMember>();
    }

    /// <summary>One member of an assembly, drawn in the assembly's elevation.</summary>
    public class AssemblyMember
    {
        public string NameExternal { get; set; }

        public string NameInternal { get; set; }

        public MemberType TypeCode { get; set; }

        public double OverallLength { get; set; }

        /// <summary>The member's angle in the elevation, as rounded in the file.</summary>
        public Angle ApproximateAngle { get; set; }

        public List<LineSegment> MemberPolygon { get; set; } = new List<LineSegment>();
    }
}

namespace LormeNix.ProductionShared.Driver.ConstructionData.MPSRecordFile
{
    public enum FileOpenAction
    {
        OpenReadOnly,
    }

    /// <summary>The dialect of the file's records.</summary>
    public enum LineType
    {
        Lormenix,
    }

    /// <summary>A job's assembly record file (.mps).</summary>
    public class MPSMachineFile : MachineFile
    {
        public int Open(string fileName, FileOpenAction action, LineType lineType)
        {
            return OpenReadOnly(fileName);
        }
    }

    /// <summary>The assemblies read from an assembly record file.</summary>
    public class MPSFile : RecordFile<Assemblies.Assembly>
    {
        public List<Assemblies.Assembly> Assemblies => Records;

        public bool ScanMPS(MPSMachineFile machineFile) => Scan(machineFile, "MPS");
    }
}
