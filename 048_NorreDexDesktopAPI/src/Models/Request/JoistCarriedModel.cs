/*
 * Carried member used by the hanger, flush and truss requests: MemberModel's fields plus loads and
 * angle options. The constructor builds both, so a new instance has zero load and uplift and no
 * skew or slope.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using GalraRen.Enums;
using System;
using System.Runtime.CompilerServices;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class JoistCarriedModel : MemberModel
    {
        #region Propriétés

        [JsonProperty(PropertyName = "loads")]
        public MemberLoadModel Loads { get; set; }

        [JsonProperty(PropertyName = "angle")]
        public AngleOptionsModel Angle { get; set; }

        #endregion

        #region Constructeurs
        public JoistCarriedModel() : base()
        {
            Angle = new AngleOptionsModel();
            Loads = new MemberLoadModel();
        }

        #endregion
    }
}
