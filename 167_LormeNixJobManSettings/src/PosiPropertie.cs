/*
 * Holds three float settings that the constructor sets to zero; the Serializable attribute lets
 * instances be written by .NET serialization together with their property values.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Information;
using LormeNix.Camber;
using LormeNix.Material;
using LormeNix.GeneralLookup.Interface;
using LormeNix.Defaults.Objects;
using LormeNix.TrussParts.Enums;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class PosiPropertie
    {
        public float MetalWebOverlapEV { get; set; }
        public float MetalWebOverlapBRG { get; set; }
        public float DeflectionFactor { get; set; }

        public PosiPropertie()
        {
            this.MetalWebOverlapEV = 0;
            this.MetalWebOverlapBRG = 0;
            this.DeflectionFactor = 0;
        }
    }
}
