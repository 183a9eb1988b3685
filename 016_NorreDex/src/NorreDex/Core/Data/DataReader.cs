/*
 * Loads connector data from protobuf files on first request and keeps it in static fields for the
 * life of the process. The US and CA getters check a cache keyed by manufacturer. On a miss they
 * resolve the data directory and build a Manufacturer from that region's path template. The shared
 * JoistData file is deserialized directly. The directory is DataDirectoryHelper's override when
 * set, otherwise a Data folder under the application base, so the override only counts if it is
 * set before the first load.
 */
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using ProtoBuf;
using QuareNix;
using GalraRen.Enums;
using NorreDex.Core.Models;
using NorreDex.Core.Helpers;
using AdjustData = NorreDex.Core.Models.AdjustData;

namespace NorreDex.Core.Data
{
    public class DataReader
    {
        /// <summary>
        /// Entries start as null and are filled on first request. A manufacturer that is not a key
        /// here makes the indexer throw KeyNotFoundException.
        /// </summary>
        static Dictionary<DALTATO_MANUFACTURER, Manufacturer> connectorDataUS = new Dictionary<DALTATO_MANUFACTURER, Manufacturer> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, null }, { DALTATO_MANUFACTURER.DALTATO_USP, null } };
        static Dictionary<DALTATO_MANUFACTURER, Manufacturer> connectorDataCA = new Dictionary<DALTATO_MANUFACTURER, Manufacturer> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, null }, { DALTATO_MANUFACTURER.DALTATO_USP, null } };
        /// <summary>
        /// Each template has a {0} placeholder and is passed to the Manufacturer constructor along
        /// with the resolved directory.
        /// </summary>
        static Dictionary<DALTATO_MANUFACTURER, string> filePathUS = new Dictionary<DALTATO_MANUFACTURER, string> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, @"{0}\DALTATOData_USA_DALTATO.protobuf" }, { DALTATO_MANUFACTURER.DALTATO_USP, @"{0}\DALTATOData_USA_USP.protobuf" } };
        static Dictionary<DALTATO_MANUFACTURER, string> filePathCA = new Dictionary<DALTATO_MANUFACTURER, string> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, @"{0}\DALTATOData_CANADA_DALTATO.protobuf" }, { DALTATO_MANUFACTURER.DALTATO_USP, "" } };
        static JoistData connectorData = null;

        public static HangerData GetConnectorDataUS(DALTATO_MANUFACTURER manufacturer)
        {
            if(connectorDataUS[manufacturer] != null)
                return connectorDataUS[manufacturer].getConnectorData();

            var filect = GetDataDirectory();
            connectorDataUS[manufacturer] = new Manufacturer(filePathUS[manufacturer], true, manufacturer, filect);

            return connectorDataUS[manufacturer].getConnectorData();
        }

        public static HangerData GetConnectorDataCA(DALTATO_MANUFACTURER manufacturer)
        {
            if (connectorDataCA[manufacturer] != null)
                return connectorDataCA[manufacturer].getConnectorData();

            var filect = GetDataDirectory();
            connectorDataCA[manufacturer] = new Manufacturer(filePathCA[manufacturer], true, manufacturer, filect);

            return connectorDataCA[manufacturer].getConnectorData();
        }

        /// <summary>
        /// Reads columns 0 to 7 of row index, so that row needs at least eight entries. Byte
        /// columns accept 0–255 and Int16 columns accept -32768 to 32767, and anything outside
        /// throws OverflowException. The float columns use the invariant culture, so the row
        /// ["2","10","0.5","1.25","300","400","1","2"] gives dnAdj 0.5 and upAdj 1.25 on any
        /// machine locale.
        /// </summary>
        public static AdjustData FillAdujst(bool isCA, List<List<string>> line, int index)
        {
            AdjustData result = new AdjustData
            {
                min = System.Convert.ToByte(line[index][0]),
                max = System.Convert.ToByte(line[index][1]),
                dnAdj = float.Parse(line[index][2], CultureInfo.InvariantCulture),
                upAdj = float.Parse(line[index][3], CultureInfo.InvariantCulture),
                dnMax = System.Convert.ToInt16(line[index][4]),
                upMax = System.Convert.ToInt16(line[index][5]),
                dnMin = System.Convert.ToByte(line[index][6]),
                upMin = System.Convert.ToByte(line[index][7])
            };
            return result;
        }

        /// <summary>
        /// Loads the shared DALTATOData file once and caches it; later calls ignore any change to
        /// the data directory.
        /// </summary>
        public static JoistData GetConnectorData()
        {
            if(connectorData == null)
            {
                var filect = GetDataDirectory();
                using (var file = new MemoryStream(File.ReadAllBytes($@"{filect}\DALTATOData.protobuf")))
                {
                    connectorData = Serializer.Deserialize<JoistData>(file);
                }
            }
            return connectorData;
        }

        private static string GetDataDirectory()
        {
            string overridePath = DataDirectoryHelper.OverridePath;
            if (!string.IsNullOrWhiteSpace(overridePath))
            {
                return NormalizeUserPath(overridePath);
            }

            // With no override this is the Data folder beside the application: a base of C:\App\
            // gives C:\App\Data.
            return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data");
        }

        private static string NormalizeUserPath(string path)
        {
            path = path.Trim().Replace('/', '\\');
            string basePath = System.AppDomain.CurrentDomain.BaseDirectory;

            // A relative override is joined to the base directory, and GetFullPath collapses dot
            // segments: " ../shared " with base C:\App\ becomes C:\shared.
            if (!Path.IsPathRooted(path))
            {
                return Path.GetFullPath(Path.Combine(basePath, path));
            }

            return Path.GetFullPath(path);
        }
    }
}
