using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LormeNix.Configuration
{
    /// <summary>
    /// All the keys within the lormenix.ini configurations and the names of reserved keys
    /// </summary>
    public static class Keys
    {
        #region Configuration Keys

        /// <summary>
        /// "Current"
        /// </summary>
        public static readonly string Current = "Current";

        /// <summary>
        /// "Internal units"
        /// </summary>
        public static readonly string InternalUnits = "Internal units";

        /// <summary>
        /// "External units"
        /// </summary>
        public static readonly string ExternalUnits = "External units";

        /// <summary>
        /// "UseFIE"
        /// </summary>
        public static readonly string UseFIE = "UseFIE";

        /// <summary>
        /// "Data"
        /// </summary>
        public static readonly string LocalDataPath = "Data";

        /// <summary>
        /// "DataN"
        /// </summary>
        public static readonly string NetworkDataPath = "DataN";

        /// <summary>
        /// "Jobs"
        /// </summary>
        public static readonly string JobPath = "Jobs";

        /// <summary>
        /// "Programs"
        /// </summary>
        public static readonly string ProgramPath = "Programs";

        /// <summary>
        /// "DSNName"
        /// </summary>
        public static readonly string DSNName = "DSNName";

        /// <summary>
        /// "DSNType"
        /// </summary>
        public static readonly string DSNType = "DSNType";

        /// <summary>
        /// "DBDefault"
        /// </summary>
        public static readonly string DBDefault = "DBDefault";

        /// <summary>
        /// "DBSecondary"
        /// </summary>
        public static readonly string DBSecondary = "DBSecondary";

        /// <summary>
        /// "MasterServerSource"
        /// </summary>
        public static readonly string MasterServerSource = "MasterServerSource";

        /// <summary>
        /// "MVPServerSource"
        /// </summary>
        public static readonly string MVPServerSource = "MVPServerSource";

        /// <summary>
        /// "ShopNetServerSource"
        /// </summary>
        public static readonly string ShopNetServerSource = "ShopNetServerSource";

        /// <summary>
        /// "DataDef"
        /// </summary>
        public static readonly string DataLocation = "DataDef";

        /// <summary>
        /// "man.var"
        /// </summary>
        public static readonly string ManVar = "man.var";

        /// <summary>
        /// "mi2000.ini"
        /// </summary>
        public static readonly string Mi2000Ini = "mi2000.ini";

        /// <summary>
        /// "DB:Act"
        /// </summary>
        public static readonly string DBAct = "DB:Act";

        /// <summary>
        /// "DB:Arch"
        /// </summary>
        public static readonly string DBArch = "DB:Arch";

        /// <summary>
        /// "DB:Temp"
        /// </summary>
        public static readonly string DBTemp = "DB:Temp";

        /// <summary>
        /// "DB:Tran"
        /// </summary>
        public static readonly string DBTran = "DB:Tran";

        /// <summary>
        /// "DB:Rep"
        /// </summary>
        public static readonly string DBRep = "DB:Rep";

        /// <summary>
        /// "DefLocs.ini"
        /// </summary>
        public static readonly string DefLocsIni = "DefLocs.ini";

        /// <summary>
        /// "CommandTimeout"
        /// </summary>
        public static readonly string CommandTimeout = "CommandTimeout";

        /// <summary>
        /// "UseMSMQ"
        /// </summary>
        public static readonly string UseMSMQ = "UseMSMQ";

        /// <summary>
        /// Auto-generated data source profile keys use this prefix followed by the next available integer starting from 1.
        /// </summary>
        public static readonly string BaseAutoDataSourceProfileKey = "sqlProfile";

        #endregion

        #region Reserved Key Collections

        // Nonlocation section
        /// <summary>
        /// The names of a section that are not a location
        /// </summary>
        public static readonly IEnumerable<string> NonLocationNames = new[] { InternalUnits, ExternalUnits, UseFIE, LocalDataPath, NetworkDataPath, JobPath, ProgramPath, DSNName, DSNType, DBDefault, DBSecondary, MasterServerSource, MVPServerSource, ShopNetServerSource, CommandTimeout, UseMSMQ };

        // Configuration Section
        /// <summary>
        /// The reserved locations
        /// </summary>
        public static readonly IEnumerable<string> ReservedLocationNames = new[] { DataLocation, ManVar, Mi2000Ini, DBAct, DBArch, DBTemp, DBTran, DBRep, DefLocsIni };

        #endregion
    }
}
