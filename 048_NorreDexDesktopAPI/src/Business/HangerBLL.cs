/*
 * Runs hanger selection and why-not diagnostics through the core NorreDex engine. MappingUtils
 * first converts hanger, truss and flush requests into DaltatoHgrIn6 inputs, and all three then
 * share one calculation path. Why-not calls map a single request and ask the engine for reasons
 * instead of results. A new engine instance is created for each call, so no state is kept between
 * calls.
 */
using NorreDex.Core;
using NorreDex.Core.Exceptions;
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using NorreDex.DesktopAPI.Utils;
using System.Collections.Generic;
using System.Linq;

namespace NorreDex.DesktopAPI.Business
{
    public class HangerBLL
    {
        public HangerBLL ()
        {
        }

        public HangerOutput CalculateHanger (List<HangerRequest> hangerRequestList)
        {
            List<DaltatoHgrIn6> hangerRequestList6 = MappingUtils.HangerRequestToDaltatoHgrIn6(hangerRequestList);
            return CalculateDaltatoHgrResult6(hangerRequestList6);
        }

        public HangerOutput CalculateTruss (List<TrussHangerRequest> trussHangerRequestList)
        {
            List<DaltatoHgrIn6> hangerRequestList6 = MappingUtils.TrussRequestToDaltatoHgrIn6(trussHangerRequestList);
            return CalculateDaltatoHgrResult6(hangerRequestList6);
        }

        /// <summary>
        /// Throws BadRequestException when the mapped list is empty, for example when mapping
        /// produced no entries from the caller's requests. Otherwise the engine fills outputs
        /// through its out parameter, and the status and results are wrapped together in one
        /// HangerOutput.
        /// </summary>
        private HangerOutput CalculateDaltatoHgrResult6 (List<DaltatoHgrIn6> hangerRequestList)
        {
            Core.NorreDex shs = new Core.NorreDex();

            // The empty list is only a starting value; Calculate replaces it through the out
            // parameter.
            List<DaltatoHgrResults6> outputs = new List<DaltatoHgrResults6>();
            if (hangerRequestList.Count > 0)
            {
                DALTATOConnectorStatus status = shs.Calculate(hangerRequestList, out outputs);

                HangerOutput hangerOuput = new HangerOutput(status, outputs);

                return hangerOuput;
            }
            else
            {
                throw new BadRequestException("The request is invalid or contains missing required parameters")
                    .AddErrorDetail("Request payload", "No valid hanger requests found in the input");
            }
        }

        public WhyNotHangerOutput WhyNotHanger (HangerRequest hangerRequest)
        {
            // First throws InvalidOperationException if mapping yields no entries. This path
            // therefore has no BadRequestException check like the one on the calculation path.
            return WhyNotConnector(MappingUtils.HangerRequestToDaltatoHgrIn6(new List<HangerRequest>() { hangerRequest }).First());
        }

        public WhyNotHangerOutput WhyNotTruss (TrussHangerRequest trussHangerRequest)
        {
            return WhyNotConnector(MappingUtils.TrussRequestToDaltatoHgrIn6(new List<TrussHangerRequest>() { trussHangerRequest }).First());
        }

        private WhyNotHangerOutput WhyNotConnector (DaltatoHgrIn6 hangerRequestList)
        {
            List<WhyNotResult> wnResults;
            Core.NorreDex shs = new Core.NorreDex();
            DALTATOConnectorStatus status = shs.WhyNotConnector(hangerRequestList, out wnResults);

            return new WhyNotHangerOutput(status, wnResults);
        }

        public HangerOutput CalculateFlush (List<FlushRequest> flushRequestList)
        {
            // A bad request is rethrown as is; an internal server error is rethrown with the
            // message alone, so its error details and the stack trace are not carried over.
            try
            {
                // Mapping and calculation both run inside the try, so a BadRequestException raised
                // for an empty mapped list is rethrown untouched. Exceptions of any other type are
                // not caught and reach the caller unchanged.
                List<DaltatoHgrIn6> hangerRequestList6 = MappingUtils.FlushRequestToDaltatoHgrIn6(flushRequestList);
                return CalculateDaltatoHgrResult6(hangerRequestList6);
            }
            catch (BadRequestException)
            {
                throw;
            }
            catch (InternalServerException ex)
            {
                throw new InternalServerException(ex.Message.ToString());
            }
        }
    }
}
