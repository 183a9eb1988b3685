/*
 * Girder member for a truss request: MemberModel fields plus TopChordPly, KingHeight and
 * KingWidth. It matches FlushCarryingModel except that it has no TopChord.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class TrussCarryingModel : MemberModel
    {
        #region Propriétés

        [JsonProperty(PropertyName = "topChordPly")]
        public int TopChordPly { get; set; }

        [JsonProperty(PropertyName = "kingHeight")]
        public double KingHeight { get; set; }

        [JsonProperty(PropertyName = "kingWidth")]
        public double KingWidth { get; set; }

        #endregion
    }
}
