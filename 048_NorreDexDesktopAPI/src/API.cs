using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using NorreDex.DesktopAPI.APIStrategy;
using NorreDex.DesktopAPI.Models;
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using GalraRen.Enums;
using Galtenix.Product.AutoUpdate;
using NorreDex.Core;
using NorreDex.Core.Helpers;
using NorreDex.DesktopAPI.Utils;


namespace NorreDex.DesktopAPI
{
    public class API
    {
        #region Private Mebers
        private IAPIStrategy APIStrategy
        {
            get {
                if (hasInternetAccess && !APIsettings.useOfflineAPI)
                    return onlineAPIStrategy;
                return offlineAPIStrategy;
            }
        }

        private OfflineAPIStrategy offlineAPIStrategy;
        private OnlineAPIStrategy onlineAPIStrategy;
        #endregion

        #region Public Members
        public bool hasInternetAccess;
        public DesktopAPISettings APIsettings;
        #endregion

        #region Constructor(s)

        public API(DesktopAPISettings settings)
        {
            APIsettings = settings;

            DataDirectoryHelper.SetDataDirectory(settings.dataDirectory);

            offlineAPIStrategy = new OfflineAPIStrategy();
            onlineAPIStrategy = new OnlineAPIStrategy(APIsettings, offlineAPIStrategy);
            hasInternetAccess = Task.Run(async () => await WebUtils.CheckForInternetConnectionAsync(APIsettings.timeoutMs)).Result;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Obtains a list of metal hangers from the DALTATO database.
        /// </summary>
        /// <param name="buildingCode">The building code used to filter the query: International (ANSI) or Canadian (CSA).</param>
        /// <returns>A list of metal hangers matching the search.</returns>
        public List<MetalHangerRequestOutput> GetAllMetalHangers(DALTATO_BUILDING_CODE buildingCode)
        {
            return APIStrategy.GetAllMetalHangers(buildingCode);
        }

        /// <summary>
        /// Obtains a list of hangers series from the DALTATO database.
        /// </summary>
        /// <param name="buildingCode">The building code used to filter the query: International (ANSI) or Canadian (CSA).</param>
        /// <returns>A list of hangers series matching the search.</returns>
        public List<HangerSeriesRequestOutput> GetAllHangersSeries(DALTATO_BUILDING_CODE buildingCode)
        {
            return APIStrategy.GetAllHangersSeries(buildingCode);
        }

        public HangerOutput GetHangers(FlushRequest pInput)
        {
            return APIStrategy.GetHangers(pInput);
        }

        public HangerOutput GetHangersMultiple(List<FlushRequest> pInputList)
        {
            return APIStrategy.GetHangersMultiple(pInputList);
        }

        /// <summary>
        /// Checks for new version of DLL for auto update.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <returns>If true - new version exists, if False new version not exists.</returns>
        public static bool CheckForNewVersion(ref string message)
        {
            return AutoUpdateService.AutoUpdate(ref message, "CHECK_NEW_VERSION");
        }

        /// <summary>
        /// Downloads new version of dll.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <returns>True if success.</returns>
        public static bool DownloadNewVersion(ref string message)
        {
            return AutoUpdateService.AutoUpdate(ref message);
        }

        #endregion
    }
}
