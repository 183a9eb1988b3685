/*
 * Abstract base for the member models: material, width, depth and ply, with JSON keys shared by
 * every subclass. JoistCarryingModel, the header member of HangerRequest, adds only TopChord. The
 * carried, flush, truss and ply models extend the same base.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using GalraRen.Enums;
using System;
using System.Runtime.CompilerServices;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public abstract class MemberModel
    {
        #region Propriétés
        [JsonProperty(PropertyName = "material")]
        public SSTHGR_MATL Material { get; set; }

        [JsonProperty(PropertyName = "width")]
        public double Width { get; set; }

        [JsonProperty(PropertyName = "depth")]
        public double Depth { get; set; }

        [JsonProperty(PropertyName = "ply")]
        public int Ply { get; set; }

        #endregion
    }

    [Serializable]
    public class JoistCarryingModel : MemberModel
    {
        [JsonProperty(PropertyName = "topChord")]
        public int TopChord { get; set; }
    }
}
