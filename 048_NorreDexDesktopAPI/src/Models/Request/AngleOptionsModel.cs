/*
 * Skew and slope settings for a carried member, each an enum type paired with an angle. The
 * constructor sets both types to their NONE values and both angles to 0, so an untouched model
 * asks for no angle.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System;
using System.Runtime.CompilerServices;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class AngleOptionsModel
    {
        [JsonProperty(PropertyName = "skewType")]
        public SSTHGR_SKEW SkewType { get; set; }

        [JsonProperty(PropertyName = "skewAngle")]
        public double SkewAngle { get; set; }

        [JsonProperty(PropertyName = "slopeType")]
        public SSTHGR_SLOPE SlopeType { get; set; }

        [JsonProperty(PropertyName = "slopeAngle")]
        public double SlopeAngle { get; set; }

        public AngleOptionsModel()
        {
            SkewType = SSTHGR_SKEW.SSTHGR_SKEW_NONE;
            SkewAngle = 0;
            SlopeType = SSTHGR_SLOPE.SSTHGR_SLOPE_NONE;
            SlopeAngle = 0;
        }
    }
}
