/*
 * Wraps one library result set: its hanger outputs and status. The errors property recomputes the
 * status string on each read.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class HangerResults
    {
        public List<DaltatoHgrOut6> Outputs { get; set; }
        public DALTATOConnectorStatus Status { get; set; }
        public string errors => (string)Status;

        public HangerResults(DaltatoHgrResults6 libraryResults)
        {
            // Keeps the library's list reference, so later changes to either list show in both.
            Outputs = libraryResults.outputs;
            Status = libraryResults.errors;
        }

        public HangerResults()
        {
            Outputs = new List<DaltatoHgrOut6>();
        }
    }
}
