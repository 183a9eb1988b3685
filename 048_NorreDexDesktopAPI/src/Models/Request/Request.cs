/*
 * Abstract base of the hanger requests. It holds enum-valued selection filters plus design
 * information and filter models. Its constructor creates both nested models, and each derived
 * constructor chains to it, implicitly or through base(), so they exist before derived members are
 * built.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using GalraRen.Enums;
using static NorreDex.Core.DaltatoHgrFilterIn;

namespace NorreDex.DesktopAPI.Models.Request
{
    public abstract class Request
    {
        #region Filtres

        [JsonProperty(PropertyName = "style")]
        public SSTHGR_STYLE Style { get; set; }

        [JsonProperty(PropertyName = "fastenerType")]
        public SSTHGR_FASTENER_TYPE FastenerType { get; set; }

        [JsonProperty(PropertyName = "concealed")]
        public SSTHGR_CONCEALED_FLANGE Concealed { get; set; }

        [JsonProperty(PropertyName = "manufacturer")]
        public DALTATO_MANUFACTURER Manufacturer { get; set; }

        /// <summary>
        /// Same DALTATO_BUILDING_CODE type that the output models compare with DALTATO_US_LAST to
        /// pick the US or CA locale.
        /// </summary>
        [JsonProperty(PropertyName = "buildingCode")]
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }

        [JsonProperty(PropertyName = "sort")]
        public SSTHGR_SORT Sort { get; set; }

        [JsonProperty(PropertyName = "ledger")]
        public SSTHGR_LEDGER Ledger { get; set; }

        #endregion
        #region Propriétés

        [JsonProperty(PropertyName = "designInformations")]
        public DesignInformationsModel DesignInformations { get; set; }

        [JsonProperty(PropertyName = "filters")]
        public FiltersModel Filters { get; set; }

        #endregion

        /// <summary>
        /// Without this constructor, DesignInformations and Filters would serialize as null in
        /// every derived request.
        /// </summary>
        public Request()
        {
            DesignInformations = new DesignInformationsModel();
            Filters = new FiltersModel();
        }
    }
}
