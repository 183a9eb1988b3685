/*
 * Answers hanger requests locally by handing them to the business layer. Flush calculations go to
 * HangerBLL and catalogue lookups go to MetalHangerBLL; both are created once in the constructor
 * and reused for every call. Flush results pass through ValidateHangerOutput before they are
 * returned, so a non-alternative error status surfaces as an exception rather than as a returned
 * output.
 */
using NorreDex.Core.Exceptions;
using NorreDex.DesktopAPI.Business;
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using NorreDex.DesktopAPI.Utils;
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.APIStrategy
{
    internal class OfflineAPIStrategy : IAPIStrategy
    {
        private HangerBLL _hangerBLL;
        private MetalHangerBLL _metalHangerBLL;

        internal OfflineAPIStrategy()
        {
            _hangerBLL = new HangerBLL();
            _metalHangerBLL = new MetalHangerBLL();
        }

        public List<MetalHangerRequestOutput> GetAllMetalHangers(DALTATO_BUILDING_CODE buildingCode)
        {
            return _metalHangerBLL.GetAllMetalHangers(buildingCode);
        }

        public HangerOutput GetHangers(FlushRequest pInput)
        {
            // The business layer accepts only a list, so the single request is wrapped in a
            // one-element list.
            List<FlushRequest> r = new List<FlushRequest>() { pInput };
            HangerOutput hangerOutput = _hangerBLL.CalculateFlush(r);

            ValidateHangerOutput(hangerOutput);

            return hangerOutput;
        }

        public HangerOutput GetHangersMultiple(List<FlushRequest> pInputList)
        {
            HangerOutput hangerOutput = _hangerBLL.CalculateFlush(pInputList);

            ValidateHangerOutput(hangerOutput);

            return hangerOutput;
        }

        public List<HangerSeriesRequestOutput> GetAllHangersSeries(DALTATO_BUILDING_CODE buildingCode)
        {
            return _metalHangerBLL.GetAllHangersSeries(buildingCode);
        }

        private void ValidateHangerOutput(HangerOutput hangerOutput)
        {
            var status = hangerOutput.Status;
            // A status that has text but is flagged as alternative is returned to the caller
            // unchanged. Only a non-alternative status with non-empty text becomes a
            // BadRequestException.
            if (status != null && !string.IsNullOrEmpty(status.Text) && !status.IsAlternative)
            {
                throw new BadRequestException(status.Text)
                                    .AddErrorDetail(status.ErrorName, status.Text);
            }
        }
    }
}
