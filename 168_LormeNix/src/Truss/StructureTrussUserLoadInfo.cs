/*
 * Holds one user-applied load for a truss in a structure: its face, applied load case, case name,
 * source identifier and hanger connection. A new instance begins with a default
 * HangerConnectionInfo. Copy takes values from any ITrussUserLoadInfo, and AreSame compares two
 * instances of this class.
 */
using LormeNix.ModeledTruss;
using System;

namespace LormeNix.Truss {
    [Serializable]
    public class StructureTrussUserLoadInfo : ITrussUserLoadInfo {

        private LoadFaces loadFace;
        private AppliedLoadCases appliedLoadCases;
        private string loadCaseName;

        private Guid loadSourceId;

        /// <summary>
        /// May be null, either after Copy from a source that has no connection or after a null is
        /// set through the property.
        /// </summary>
        private ITrussUserLoadConnectionInfo hangerConnectionInfo;

        public StructureTrussUserLoadInfo() {
            hangerConnectionInfo = new HangerConnectionInfo();
        }

        public ITrussUserLoadConnectionInfo ConnectionInfo {
            get { return hangerConnectionInfo; }
            set {
                this.hangerConnectionInfo = value;
            }
        }

        public AppliedLoadCases AppliedLoadCase { get { return appliedLoadCases; } set { appliedLoadCases = value; } }
        public string LoadCase { get { return loadCaseName; } set { loadCaseName = value; } }
        public LoadFaces LoadFace { get { return loadFace; } set { this.loadFace = value; } }
        public Guid LoadSourceId { get { return loadSourceId; } set { this.loadSourceId = value; } }


        public Boolean AreSame( StructureTrussUserLoadInfo userLoadInfo ) {

            if( loadCaseName != userLoadInfo.loadCaseName ) {
                return false;
            }

            if( appliedLoadCases != userLoadInfo.appliedLoadCases ) {
                return false;
            }

            if( loadFace != userLoadInfo.loadFace ) {
                return false;
            } 

            if( !(loadSourceId.Equals(userLoadInfo.LoadSourceId) ))
            {
                return false;
            }

            // Connection details are compared only when this side holds a HangerConnectionInfo and
            // the other side's connection is not null. A null or different-type connection on
            // either side never causes a mismatch.
            if( ConnectionInfo is HangerConnectionInfo )
            {
                var connectionInfo = ConnectionInfo as HangerConnectionInfo;
                if( userLoadInfo.ConnectionInfo != null && !connectionInfo.AreSame( userLoadInfo.ConnectionInfo ) )
                {
                    return false;
                }
            }

            return true;
        }

        public void Copy( ITrussUserLoadInfo from ) {
            this.loadFace = from.LoadFace;
            this.appliedLoadCases = from.AppliedLoadCase;
            this.loadCaseName = from.LoadCase;
            this.loadSourceId = from.LoadSourceId;
            if( from.ConnectionInfo != null ) {
                // Builds a new HangerConnectionInfo instead of keeping the source's reference, so
                // later edits to either object do not reach the other.
                ConnectionInfo = new HangerConnectionInfo( from.ConnectionInfo );
            }
            else {
                ConnectionInfo = null;
            }
        }
    }
}
