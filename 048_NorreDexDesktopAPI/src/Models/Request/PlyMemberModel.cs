/*
 * Member model that adds Length, KingHeight, an int MemberType and TopChordPly to MemberModel's
 * material, size and ply.
 */
using Newtonsoft.Json;
using System;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class PlyMemberModel : MemberModel
    {
        [JsonProperty(PropertyName = "length")]
        public double Length { get; set; }

        [JsonProperty(PropertyName = "kingHeight")]
        public double KingHeight { get; set; }

        [JsonProperty(PropertyName = "memberType")]
        public int MemberType { get; set; }

        [JsonProperty(PropertyName = "topChordPly")]
        public int TopChordPly { get; set; }
    }
}
