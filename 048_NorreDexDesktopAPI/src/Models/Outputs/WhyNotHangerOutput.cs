/*
 * Read-only wrapper that pairs the engine's why-not reasons with its connector status, both set
 * once in the constructor and exposed through the IHangerOutput getters. HangerBLL builds it from
 * the engine's WhyNotConnector result.
 */
using NorreDex.Core;
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class WhyNotHangerOutput : IHangerOutput<WhyNotResult>
    {
        private readonly List<WhyNotResult> _outputs;
        private readonly DALTATOConnectorStatus _status;

        public List<WhyNotResult> ResultList
        {
            get
            {
                return _outputs;
            }
        }

        public DALTATOConnectorStatus Error
        {
            get
            {
                return _status;
            }
        }

        public WhyNotHangerOutput (DALTATOConnectorStatus status, List<WhyNotResult> outputs)
        {
            _outputs = outputs;
            this._status = status;
        }

        /// <summary>
        /// With this constructor both backing fields keep their default values, and so do
        /// ResultList and Error.
        /// </summary>
        public WhyNotHangerOutput ()
        {

        }
    }
}
