/*
 * Adapts library results to the IHangerOutput<HangerResults> shape. The constructor wraps each
 * DaltatoHgrResults6 in its own HangerResults and keeps the status both typed and as text.
 * ResultList and Error are read-only aliases of Outputs and Status, so setting either alias's
 * source changes both.
 */
using NorreDex.Core;
using System.Collections.Generic;
using System.Linq;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class HangerOutput : IHangerOutput<HangerResults>
    {
        public List<HangerResults> Outputs { get; set; }
        public string Errors { get; set; }
        public DALTATOConnectorStatus Status { get; set; }
        public List<HangerResults> ResultList { get => Outputs; }
        public DALTATOConnectorStatus Error { get => Status; }

        public HangerOutput(DALTATOConnectorStatus status, List<DaltatoHgrResults6> outputs)
        {
            // Select is called directly on outputs, so a null list throws here.
            Outputs = outputs.Select(o => { return new HangerResults(o); }).ToList();
            Status = status;
            Errors = (string)status; // pour compatibilité avec le desktop qui demande une propriété Errors en string
        }

        /// <summary>
        /// constructeur par défaut
        /// </summary>
        public HangerOutput()
        {
            Errors = "";
        }
    }
}
