/*
 * Shape of a batched hanger response: a typed result list plus one shared error status.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public interface IHangerMultipleResponse<T>
    {
        List<T> ResultList { get; set; }
        DALTATOConnectorStatus Error { get; set; }
    }
}
