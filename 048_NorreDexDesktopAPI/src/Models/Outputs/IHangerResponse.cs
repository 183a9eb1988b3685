/*
 * Contract for a deserialized hanger response carrying output rows, error text and a connector
 * status; DALTATOTrussResponse implements it.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public interface IHangerResponse
    {
        List<DaltatoHgrOut6> OutputList { get; set; }

        string Errors { get; set; }

        DALTATOConnectorStatus Status { get; set; }
    }
}
