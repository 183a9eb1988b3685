/*
 * Pairs a status in Error with, in the generic subclass, a typed ResultList, giving the
 * IHangerMultipleResponse<T> shape.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class DALTATOApiResponse
    {
        public DALTATOConnectorStatus Error { get; set; }
    }

    public class DALTATOApiResponse<T> : DALTATOApiResponse, IHangerMultipleResponse<T>
    {
        public List<T> ResultList { get; set; }


        /// <summary>
        /// A default-built instance gets an empty list rather than null.
        /// </summary>
        public DALTATOApiResponse()
        {
            ResultList = new List<T>();
        }

        /// <summary>
        /// The given list reference is stored as is, so a null pResultList stays null.
        /// </summary>
        public DALTATOApiResponse(DALTATOConnectorStatus pError, List<T> pResultList)
        {
            Error = pError;
            ResultList = pResultList;
        }

    }
}
