/*
 * Maps HangerParameters to a request DTO, runs SimpsonHangerRunner with the caller's credentials
 * and fixed run settings, and maps the output back. An exception from the runner or a null mapped
 * result yields an empty HangerSolution.
 */
using QuadeVan;
using ColumnCapAPI.HangerAPI.SimpsonDtos;
using System;

namespace ColumnCapAPI.HangerAPI
{
    public class HangerUtil
    {
        // Take Client Data, run simulations, return results
        public static HangerSolution GetSimpsonHangers(HangerParameters inputs, string clientId, string clientSecret)
        {
            // This mapping sits outside the try, so its exceptions reach the caller.
            var req = ProtoToFlushRequestDtoMapper.ToFlushRequestDto(inputs);

            HangerOutputDto result;
            try
            {
                result = SimpsonHangerRunner.GetSimpsonHangers(
                    req,
                    clientId,
                    clientSecret,
                    "DALTATO_Production",
                    true,
                    3000);
            }
            catch (Exception)
            {
                // don't throw upstream; return an empty solution
                return new HangerSolution();
            }

            return SimpsonOutputToProtoMapper.ToProto(result) ?? new HangerSolution();
        }
    }
}
