/*
 * Flush request: on top of the shared Request filters it adds an ANSITPI choice, hanger options,
 * one carrying member, a list of carried members and a FlushOption string.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class FlushRequest : Request
    {

        #region Filtres

        [JsonProperty(PropertyName = "ansitpi")]
        public SSTHGR_ANSITPI ANSITPI { get; set; }

        #endregion
        #region Propriétés

        [JsonProperty(PropertyName = "hangerOptions")]
        public HangerOptionsModel HangerOptions { get; set; }

        [JsonProperty(PropertyName = "carryingMember")]
        public FlushCarryingModel CarryingMember { get; set; }

        [JsonProperty(PropertyName = "carriedMembers")]
        public List<JoistCarriedModel> CarriedMembers { get; set; }

        [JsonProperty(PropertyName = "flushOption")]
        public string FlushOption { get; set; }

        #endregion

        /// <summary>
        /// The implicit base constructor first creates DesignInformations and Filters.
        /// CarryingMember and CarriedMembers start non-null, with the list empty, but HangerOptions
        /// stays null until the caller sets it.
        /// </summary>
        public FlushRequest()
        {
            CarryingMember = new FlushCarryingModel();
            CarriedMembers = new List<JoistCarriedModel>();
        }
    }
}
