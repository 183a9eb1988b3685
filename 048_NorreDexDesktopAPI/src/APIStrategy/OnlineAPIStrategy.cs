/*
 * Answers the same hanger requests by calling a remote web API through GaltenixAPI, which is built
 * from the environment and client credentials in the settings. Each method sends its payload to a
 * hanger-selector route, deserializes the returned JSON into a response model, and maps that model
 * into the output types the offline path also returns. Unlike the offline strategy, this one does
 * not validate flush results, so an error status comes back inside the HangerOutput instead of
 * being thrown.
 */
using Newtonsoft.Json;
using NorreDex.DesktopAPI.Models;
using static NorreDex.DesktopAPI.Models.Enums;
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using NorreDex.DesktopAPI.Utils;
using NorreDex.DesktopAPI.Utils.GaltenixAPI;
using GalraRen.Enums;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace NorreDex.DesktopAPI.APIStrategy
{
    internal class OnlineAPIStrategy : IAPIStrategy
    {
        private IAPIStrategy fallBackStrategy;
        private GaltenixAPI galtenixAPI;
        /// <summary>
        /// Route prefix added to the front of every endpoint path. It stays empty for the Dion
        /// environment and becomes "gws/" for any other environment, so outside Dion the flush
        /// route is "gws/hanger-selector/hangers".
        /// </summary>
        private string prefix = "";

        internal OnlineAPIStrategy (DesktopAPISettings settings, IAPIStrategy fallBackStrategy)
        {
            this.fallBackStrategy = fallBackStrategy;

            galtenixAPI = new GaltenixAPI(settings.environment, settings.clientID, settings.clientSecret);
            if (settings.environment != APIenvironment.Dion)
            {
                prefix = "gws/";
            }
        }

        public List<MetalHangerRequestOutput> GetAllMetalHangers (DALTATO_BUILDING_CODE buildingCode)
        {
            // The building code is sent as its integer value inside an anonymous object.
            string outputJson = galtenixAPI.APIRequest(
                new
                {
                    BuildingCode = (int)buildingCode
                }, prefix + "hanger-selector/hangers/get-all-metal-hangers", HttpMethod.Get);
            DALTATOMetalHangerResponse pDALTATOTrussResponse = JsonConvert.DeserializeObject<DALTATOMetalHangerResponse>(outputJson);

            return pDALTATOTrussResponse.OutputList;
        }

        public HangerOutput GetHangers (FlushRequest pInput)
        {
            string outputJson = galtenixAPI.APIRequest(pInput, prefix + "hanger-selector/hangers", HttpMethod.Post);

            // The response status is copied both to the outer output and to its single
            // HangerResults entry, giving the same one-element Outputs shape for a single request.
            DALTATOFlushResponse pDALTATOTrussResponse = JsonResponseHelper.ConvertToObject<DALTATOFlushResponse>(outputJson);
            HangerOutput hOut = new HangerOutput();
            hOut.Status = pDALTATOTrussResponse.Status;
            HangerResults hres = new HangerResults();
            hres.Outputs = pDALTATOTrussResponse.OutputList;
            hres.Status = pDALTATOTrussResponse.Status;
            hOut.Outputs = new List<HangerResults>() { hres };


            return hOut;
        }

        public HangerOutput GetHangersMultiple (List<FlushRequest> pInputList)
        {
            // Null and empty lists are rejected before any network call is made.
            if (pInputList == null)
            {
                throw new ArgumentNullException(nameof(pInputList));
            }

            if (pInputList.Count == 0)
            {
                throw new ArgumentException("Input list cannot be empty", nameof(pInputList));
            }

            string outputJson = galtenixAPI.APIRequest(pInputList, prefix + "hanger-selector/hangers/get-multiple", HttpMethod.Post);
            // The batched route returns a list of HangerResults together with one error status,
            // and that status becomes the output Status.
            DALTATOApiResponse<HangerResults> apiResponse = JsonResponseHelper.ConvertToObject<DALTATOApiResponse<HangerResults>>(outputJson);
            return new HangerOutput()
            {
                Status = apiResponse.Error,
                Outputs = apiResponse.ResultList
            };
        }

        public List<HangerSeriesRequestOutput> GetAllHangersSeries (DALTATO_BUILDING_CODE buildingCode)
        {
            string outputJson = galtenixAPI.APIRequest(new
            {
                BuildingCode = (int)buildingCode
            }, prefix + "hanger-selector/hangers/get-all-hangers-series", HttpMethod.Get);

            DALTATOHangerSeriesResponse pDALTATOTrussResponse = JsonConvert.DeserializeObject<DALTATOHangerSeriesResponse>(outputJson);

            return pDALTATOTrussResponse.OutputList;
        }
    }
}
