/*
 * Parses two dotted version strings into comparable parts. The update's string comes from
 * UpdateInformation.Instance.SuiteVersion, and the installed copy's comes from the ProductVersion
 * of Programs\LormeNix.Infrastructure.Core.dll under a folder. GetUpdateVersionInfo and
 * GetSuiteVersionInfo each fill only their own set of fields, so callers must run the matching one
 * before reading its properties. Both return true, or throw from int.Parse or indexing on a
 * malformed string. SimilarVersion compares the first three parts and logs the outcome.
 */
using System;

namespace SuiteUpdate {
    public class VersionInfo {

        #region Private Members

        private string _updateFullVersion;
        private Version _updateSuiteVersion;
        private Int32 _updateVersionNumber;
        private Int32 _updateSPVersion;
        private Int32 _updateBuildNumber;
        private Boolean _updateIsFastTrack;
        private Boolean _updateIsSecure;


        private string _installedFullVersion;
        private Version _installedSuiteVersion;
        private Int32 _installedUpdateNumber;
        private Int32 _installedSPVersion;
        private Int32 _installedBuildNumber;
        private Boolean _installedIsFastTrack;
        private Boolean _installedIsSecure;


        #endregion Private Members

        #region Public Functions

        /// <summary>
        /// Segments 0–2 form the suite version and segment 3 the build. When the string contains
        /// "SP" anywhere, segment 4 is the SP number and the update number moves to segment 5;
        /// otherwise the update number is segment 4. For a string such as 5.5.3.120.Update7.S.x
        /// this gives 5.5.3, build 120, SP -1, update 7, and secure, since the second-to-last
        /// segment is "S". Unlike the installed side, the update number is always parsed.
        /// </summary>
        public bool GetUpdateVersionInfo() {
            _updateFullVersion = UpdateInformation.Instance.SuiteVersion;
            string[] info = UpdateInformation.Instance.SuiteVersion.Split('.');

            _updateSuiteVersion = new Version(int.Parse(info[0]), int.Parse(info[1]), int.Parse(info[2]));
            _updateBuildNumber = int.Parse(info[3]);
            _updateSPVersion = (_updateFullVersion.Contains("SP")) ? int.Parse(info[4]) : -1;

            int suiteVersionNum = (_updateSPVersion > -1) ? 5 : 4;   //  goes AFTER service pack number 
            _updateVersionNumber = int.Parse(info[suiteVersionNum].Replace("Update", string.Empty));
            // Any capital F anywhere in the string marks FastTrack.
            _updateIsFastTrack = _updateFullVersion.Contains("F");
            _updateIsSecure = info[info.Length - 2] == "S";

            return true;
        }

        /// <summary>
        /// Uses the same segment layout as the update string, with two differences. The update
        /// number is -1 when the text has no "Update". Secure is set when the string ends in "S" or
        /// its second-to-last segment is exactly "S".
        /// </summary>
        public bool GetSuiteVersionInfo(string FolderPath) {
            string LormeNixCorePath = System.IO.Path.Combine(FolderPath, "Programs", "LormeNix.Infrastructure.Core.dll");
            _installedFullVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(LormeNixCorePath).ProductVersion.ToString();
            string[] info = _installedFullVersion.Split('.');

            _installedSuiteVersion = new Version(int.Parse(info[0]), int.Parse(info[1]), int.Parse(info[2]));
            _installedBuildNumber = int.Parse(info[3]);
            _installedSPVersion = _installedFullVersion.Contains("SP") ? int.Parse(info[4]) : -1;
            int suiteVersionNum = (_installedSPVersion > -1) ? 5 : 4;   //  goes AFTER service pack number
            _installedUpdateNumber = (_installedFullVersion.Contains("Update")) ? int.Parse(info[suiteVersionNum].Replace("Update", string.Empty)) : -1;

            _installedIsFastTrack = _installedFullVersion.Contains("F");
            _installedIsSecure = _installedFullVersion.EndsWith("S");

            if (!_installedIsSecure) {
                _installedIsSecure = info[info.Length - 2] == "S";
            }

            return true;
        }

        #endregion Public Functions

        #region Properties

        public string UpdateFullVersion {
            get { return _updateFullVersion; }
        }

        public Version UpdateSuiteVersion {
            get { return _updateSuiteVersion; }
        }

        public Int32 UpdateVersionNumber {
            get { return _updateVersionNumber; }
        }

        public Int32 UpdateSPVersion {
            get { return _updateSPVersion; }
        }

        public Int32 UpdateBuildNumber {
            get { return _updateBuildNumber; }
        }

        public Boolean UpdateIsFastTrack {
            get { return _updateIsFastTrack; }
        }

        public Boolean UpdateIsSecure {
            get { return _updateIsSecure; }
        }


        public string InstalledFullVersion {
            get { return _installedFullVersion; }
        }

        public Version InstalledSuiteVersion {
            get { return _installedSuiteVersion; }
        }

        public Int32 InstalledUpdateNumber {
            get { return _installedUpdateNumber; }
        }

        public Int32 InstalledSPVersion {
            get { return _installedSPVersion; }
        }

        public Int32 InstalledBuildNumber {
            get { return _installedBuildNumber; }
        }

        public Boolean InstalledIsFastTrack {
            get { return _installedIsFastTrack; }
        }

        public Boolean InstalledIsSecure {
            get { return _installedIsSecure; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Compares major, minor and build only; both Versions are built from three parts, so no
        /// other component differs. It logs the result on every call, whether or not the versions
        /// match.
        /// </summary>
        public bool SimilarVersion(Version UpdateVersion, Version InstalledVersion) {
            bool isSimilar = UpdateVersion.Major.Equals(InstalledVersion.Major) && UpdateVersion.Minor.Equals(InstalledVersion.Minor) && UpdateVersion.Build.Equals(InstalledVersion.Build);
            Log.WriteLn(string.Format("The Update Suite Version and Installed Suite Version are {0} the same.", (isSimilar) ? string.Empty : "NOT"));
            return isSimilar;
        }

        #endregion
    }
}
