/*
 * Truss request: one girder carrying a list of trusses. The constructor creates the girder and an
 * empty list on top of the shared Request filters.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class TrussHangerRequest : Request
    {
        /// <summary>
        /// It has no JsonProperty, so it serializes as ANSITPI rather than the lowercase ansitpi
        /// key that FlushRequest uses.
        /// </summary>
        public SSTHGR_ANSITPI ANSITPI { get; set; }

        #region Propriétés

        [JsonProperty(PropertyName = "girder")]
        public TrussCarryingModel Girder { get; set; }

        [JsonProperty(PropertyName = "truss")]
        public List<JoistCarriedModel> Truss { get; set; }

        #endregion

        #region Constructeurs

        public TrussHangerRequest()
        {
            Girder = new TrussCarryingModel();
            Truss = new List<JoistCarriedModel>();
        }

        #endregion
    }
}
