/*
 * Describes one metal hanger for JSON output: GUID, name, height and width taken from a Hanger.
 * BuildingCode is excluded from the JSON and only drives Locale. Locale is US when BuildingCode is
 * at or before DALTATO_US_LAST in enum order, otherwise CA. GUID has no JsonProperty, so it
 * serializes under its own name.
 */
using Newtonsoft.Json;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    [Serializable]
    public class MetalHangerRequestOutput
    {
        #region Propriétés

        [JsonIgnore]
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }

        public string GUID { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "height")]
        public ushort Height { get; set; }

        [JsonProperty(PropertyName = "width")]
        public ushort Width { get; set; }

        /// <summary>
        /// Same rule as for series: codes up to DALTATO_BUILDING_ICC give "US", later ones "CA".
        /// </summary>
        [JsonProperty(PropertyName = "locale")]
        public string Locale { get => BuildingCode <= DALTATO_BUILDING_CODE.DALTATO_US_LAST ? "US" : "CA"; }

        #endregion
        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public MetalHangerRequestOutput()
        {

        }

        public MetalHangerRequestOutput(Hanger hanger, DALTATO_BUILDING_CODE buildingCode)
        {
            BuildingCode = buildingCode;
            GUID = hanger.ID;
            Name = hanger.Name;
            // Height and Width are method results on the Hanger, captured once here as ushort
            // rather than read live.
            Height = hanger.Height();
            Width = hanger.Width();
        }

        #endregion    
    }
}
