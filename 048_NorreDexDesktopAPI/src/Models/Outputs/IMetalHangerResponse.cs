/*
 * Contract for the metal hanger catalogue response, implemented by DALTATOMetalHangerResponse: a
 * hanger list plus error text.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public interface IMetalHangerResponse
    {
        List<MetalHangerRequestOutput> OutputList { get; set; }

        string Errors { get; set; }
    }
}
