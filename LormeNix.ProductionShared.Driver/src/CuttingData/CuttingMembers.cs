// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.Driver.CuttingData.MCFRecordFile;
using LormeNix.ProductionShared.Driver.Utilities.DimensionMaths;
using LormeNix.ProductionShared.Driver.Utilities.GeneralUtilities;

namespace LormeNix.ProductionShared.Driver.CuttingData.Member
{
    /// <summary>The members of a job to cut, as its cutting record file lists them.</summary>
    public class CuttingStore
    {
        public List<CuttingMember> CuttingMembers { get; set; } = new List<CuttingMember>();

        /// <summary>Takes the file's members; false, and nothing taken, when one has no outline to cut.</summary>
        public bool SetFromMCFMemberFile(MCFFile mcfFile)
        {
            if (mcfFile.Members.Any(member => member.MemberRealPolygon == null || member.MemberRealPolygon.Count == 0))
            {
                return false;
            }

            CuttingMembers = new List<CuttingMember>(mcfFile.Members);
            return true;
        }
    }

    /// <summary>One member to cut, with its order, routing and features; lengths in millimetres.</summary>
    public class CuttingMember
    {
        public long UniqueId { get; set; }
        public string NameExternal { get; set; }
        public string NameInternal { get; set; }
        public MemberType TypeCode { get; set; }
        public string JobDisplayName { get; set; }
        public AssemblyType AssemblyType { get; set; }
        public string AssemblyName { get; set; }
        public string PreassemblyName { get; set; }
        public string DrawingFileName { get; set; }
        public string ProjectReference { get; set; }
        public string ProjectName { get; set; }
        public string OrderTransactionReference { get; set; }
        public string OrderTransactionName { get; set; }
        public string StructureReference { get; set; }
        public string StructureName { get; set; }
        public string DeliveryGroup { get; set; }
        public string ProductionGroup { get; set; }
        public string Level { get; set; }
        public string Workstation { get; set; }
        public string Subtype { get; set; }
        public string Grade { get; set; }
        public string Species { get; set; }
        public string MaterialDescription { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double StockLength { get; set; }
        public double OverallLength { get; set; }
        public int NumberOfToCut { get; set; }
        public int TotalNumberOfToCut { get; set; }
        public int QuantityCut { get; set; }
        public int Bow { get; set; }
        public int OrientationOption { get; set; }
        public OptimisationSettings OptimisationSettings { get; set; } = new OptimisationSettings();
        public List<MemberCut> Cuts { get; set; } = new List<MemberCut>();
        public List<MemberNotch> Birdsmouths { get; set; } = new List<MemberNotch>();
        public List<MemberNotch> TaperCuts { get; set; } = new List<MemberNotch>();
        public List<LineSegment> MemberRealPolygon { get; set; } = new List<LineSegment>();
    }

    /// <summary>How a member may be turned when cutting is optimised.</summary>
    public class OptimisationSettings
    {
        public int AllowedFlip { get; set; }
    }

    /// <summary>One end cut of a member, numbered from 1.</summary>
    public class MemberCut
    {
        public int CutNumber { get; set; }
        public MemberEnd End { get; set; }
        public Angle Angle { get; set; }
        public double Offset { get; set; }
        public double Location { get; set; }
        public Angle BevelAngle { get; set; }
        public double BevelOffset { get; set; }
    }

    /// <summary>A birdsmouth or taper cut into a face of a member.</summary>
    public class MemberNotch
    {
        public int Id { get; set; }
        public MemberEnd End { get; set; }
        public Face Face { get; set; }
        public Angle Angle { get; set; }
        public double Location { get; set; }
        public double DepthRemaining { get; set; }
    }
}

namespace LormeNix.ProductionShared.Driver.CuttingData.MCFRecordFile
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

    /// <summary>A job's cutting record file (.mcf).</summary>
    public class MCFMachineFile : MachineFile
    {
        public int Open(string fileName, FileOpenAction action, LineType lineType)
        {
            return OpenReadOnly(fileName);
        }
    }

    /// <summary>The members read from a cutting record file.</summary>
    public class MCFFile : RecordFile<Member.CuttingMember>
    {
        public List<Member.CuttingMember> Members => Records;

        public bool ScanMCF(MCFMachineFile machineFile) => Scan(machineFile, "MCF");
    }
}
