/*
 * Extends member export data with front and back face offsets and a list of reductions.
 */
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces.MXFExport
{
    public class LinearMemberExportArgs : MemberExportArgs
    {
        private float frontFaceOffset;
        private float backFaceOffset;
        private List<MXFReductionInfo> reductions = new List<MXFReductionInfo>();

        public float FrontFaceOffset { get => frontFaceOffset; set => frontFaceOffset = value; }
        public float BackFaceOffset { get => backFaceOffset; set => backFaceOffset = value; }
        /// <summary>
        /// Starts as an empty list but can be replaced, including with null.
        /// </summary>
        public List<MXFReductionInfo> Reductions { get => reductions;  set => reductions = value; }
    }
}
