/*
 * Carrying member for a flush request: MemberModel's material, size and ply, plus TopChord,
 * TopChordPly, KingHeight and KingWidth. It matches TrussCarryingModel except for the added
 * TopChord.
 */
using Newtonsoft.Json;
using GalraRen.Enums;
using System;
using System.Runtime.CompilerServices;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class FlushCarryingModel : MemberModel
    {
        [JsonProperty(PropertyName = "topChordPly")]
        public int TopChordPly { get; set; }

        [JsonProperty(PropertyName = "kingHeight")]
        public double KingHeight { get; set; }

        [JsonProperty(PropertyName = "kingWidth")]
        public double KingWidth { get; set; }

        [JsonProperty(PropertyName = "topChord")]
        public int TopChord { get; set; }
    }
}
