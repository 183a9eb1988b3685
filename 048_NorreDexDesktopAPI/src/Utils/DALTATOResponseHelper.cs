/*
 * Wraps raw hanger-selection results and lookup lists into response objects created by reflection,
 * so the same logic fills any response type that implements the matching interface. Each method
 * starts the response with an empty output list, then either copies results in or records an
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using NorreDex.Core;
using NorreDex.DesktopAPI.Models.Outputs;

namespace NorreDex.DesktopAPI.Utils
{
    public class DALTATOResponseHelper
    {
        public static T CreateHangerResponse<T>(HangerOutput hangerResults)
            where T : IHangerResponse
        {
            var resultList = hangerResults.Outputs;
            var error = hangerResults.Status;

            // Activator needs T to have a public parameterless constructor; without one it throws
            // at run time.
            var apiResponse = (IHangerResponse)System.Activator.CreateInstance(typeof(T));
            apiResponse.OutputList = new List<DaltatoHgrOut6>();;

            // A non-empty top-level status short-circuits: the response carries it as both Errors
            // and Status, with an empty OutputList.
            if (!string.IsNullOrEmpty((string)error))
            {
                apiResponse.Errors = (string)error;
                apiResponse.Status = error;
                return (T)apiResponse;
            }

            if (string.IsNullOrEmpty((string)error) && resultList.Count > 0)
            {
                // Only the first result set is used, and a null first entry becomes a fresh
                // HangerResults. If the outer list is empty, the response keeps its empty list and
                // sets no status.
                var result = resultList.FirstOrDefault() ?? new HangerResults ();
                apiResponse.OutputList = result.Outputs;
                apiResponse.Status = result.Status;
                apiResponse.Errors = (string)result.Status;
            }

            return (T)apiResponse;
        }

        public static DALTATOApiResponse<T1> CreateHangerMultipleResponse<T1, T2>(T2 hangerResults)
            where T2 : IHangerOutput<T1>
        {
            var resultList = hangerResults.ResultList;
            var error = hangerResults.Error;

            var apiResponse = (IHangerMultipleResponse<T1>)System.Activator.CreateInstance(
                                                typeof(DALTATOApiResponse<T1>));

            apiResponse.ResultList = new List<T1>();

            // Error is copied even when results exist, and on any error the result list stays
            // empty whatever hangerResults held.
            apiResponse.Error = error;

            if (string.IsNullOrEmpty((string)error) && resultList.Count > 0)
            {
                apiResponse.ResultList = resultList;
            }


            return apiResponse as DALTATOApiResponse<T1>;
        }

        public static T CreateMetalHangerResponse<T>(List<MetalHangerRequestOutput> metalHangers)
            where T : IMetalHangerResponse
        {
            var response = (IMetalHangerResponse)System.Activator.CreateInstance(typeof(T));
            response.OutputList = new List<MetalHangerRequestOutput>();
            // Null and empty input are treated alike: an empty OutputList plus a fixed "No hangers
            // found" error.
            if (metalHangers != null && metalHangers.Count > 0)
            {
                response.OutputList = metalHangers;
            }
            else
            {
                response.Errors = "No hangers found";
            }

            return (T)response;
        }


        public static T CreateHangerSeriesResponse<T>(List<HangerSeriesRequestOutput> metalHangers)
            where T : IHangerSeriesResponse
        {
            var response = (IHangerSeriesResponse)System.Activator.CreateInstance(typeof(T));

            response.OutputList = new List<HangerSeriesRequestOutput>();
            if (metalHangers != null && metalHangers.Count > 0)
            {
                response.OutputList = metalHangers;
            }
            else
            {
                response.Errors = "No hangers found";
            }

            return (T)response;
        }
    }
}
