/*
 * Single-hanger request: one carrying header, one carried joist and hanger options on top of the
 * shared Request filters. The top flange and vertical alignment option types are defined
 * alongside. Every nested model is created up front, so a new request serializes with complete,
 * default-valued structures instead of nulls.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class HangerRequest : Request
    {
        #region Propriétés

        [JsonProperty(PropertyName = "headerMember")]
        public JoistCarryingModel HeaderMember { get; set; }

        [JsonProperty(PropertyName = "joistMember")]
        public JoistCarriedModel JoistMember { get; set; }

        [JsonProperty(PropertyName = "hangerOptions")]
        public HangerOptionsModel HangerOptions { get; set; }

        #endregion

        #region Constructeurs

        /// <summary>
        /// The base() call runs first, so DesignInformations and Filters already exist before the
        /// header, joist and options are built.
        /// </summary>
        public HangerRequest() : base()
        {
            HeaderMember = new JoistCarryingModel();
            JoistMember = new JoistCarriedModel();
            HangerOptions = new HangerOptionsModel();
        }

        #endregion
    }

    /// <summary>
    /// Open/closed and sloped-down top flange settings, each an enum type with an angle, plus an
    /// offset enum. No defaults are set here, so every field starts at its type's zero value.
    /// </summary>
    [Serializable]
    public class TopFlangeOptionsModel
    {
        [JsonProperty(PropertyName = "topFlangeOpenClosedType")]
        public SSTHGR_TFOC TopFlangeOpenClosedType { get; set; }

        [JsonProperty(PropertyName = "topFlangeOpenClosedAngle")]
        public double TopFlangeOpenClosedAngle { get; set; }

        [JsonProperty(PropertyName = "topFlangeSlopedDownType")]
        public SSTHGR_TFSL TopFlangeSlopedDownType { get; set; }

        [JsonProperty(PropertyName = "topFlangeSlopedDownAngle")]
        public double TopFlangeSlopedDownAngle { get; set; }

        [JsonProperty(PropertyName = "topFlangeOffset")]
        public SSTHGR_TFOS TopFlangeOffset { get; set; }
    }

    /// <summary>
    /// Alignment origin, direction and a numeric offset. With no constructor, all three start at
    /// zero values.
    /// </summary>
    [Serializable]
    public class VerticalAlignmentModel
    {
        [JsonProperty(PropertyName = "alignmentOrigin")]
        public SSTHGR_ALIGNMENT_ORIGIN AlignmentOrigin { get; set; }

        [JsonProperty(PropertyName = "alignmentDirection")]
        public SSTHGR_ALIGNMENT_DIRECTION AlignmentDirection { get; set; }

        [JsonProperty(PropertyName = "alignmentOffset")]
        public double AlignmentOffset { get; set; }
    }
}
