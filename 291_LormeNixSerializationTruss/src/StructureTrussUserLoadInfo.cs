/*
 * Adds detail to a user load: the face it acts on, the load cases it applies to, a load case name,
 * a source ID and hanger connection data, each optional and unchecked.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StructureTrussUserLoadInfo
    {
        public LoadFaces? LoadFace { get; set; }
        public AppliedLoadCases? AppliedLoadCases { get; set; }
        public string LoadCaseName { get; set; }
        public System.Guid? LoadSourceId { get; set; }
        public HangerConnectionInfo HangerConnectionInfo { get; set; }

        public StructureTrussUserLoadInfo() { }

        /// <summary>
        /// Copies its five arguments into the matching properties.
        /// </summary>
        public StructureTrussUserLoadInfo(LoadFaces? loadFace, AppliedLoadCases? appliedLoadCases, string loadCaseName, System.Guid? loadSourceId, HangerConnectionInfo hangerConnectionInfo) {
            LoadFace = loadFace;
            AppliedLoadCases = appliedLoadCases;
            LoadCaseName = loadCaseName;
            LoadSourceId = loadSourceId;
            HangerConnectionInfo = hangerConnectionInfo;
        }
    }
}
