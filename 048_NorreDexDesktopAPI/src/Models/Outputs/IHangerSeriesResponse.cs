/*
 * Contract for the hanger-series catalogue response, implemented by DALTATOHangerSeriesResponse: a
 * series list plus error text.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public interface IHangerSeriesResponse
    {
        List<HangerSeriesRequestOutput> OutputList { get; set; }

        string Errors { get; set; }
    }
}
