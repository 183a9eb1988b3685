/*
 * Hanger options made of top flange settings and a vertical alignment, both created by the
 * constructor so neither is null on a new instance.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using GalraRen.Enums;
using System;
using static NorreDex.Core.DaltatoHgrAngledMemberIn;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class HangerOptionsModel
    {
        #region Propriétés

        [JsonProperty(PropertyName = "topFlangeOptions")]
        public TopFlangeOptionsModel TopFlangeOptions { get; set; }

        /// <summary>
        /// Though internal, it carries a JsonProperty, so Newtonsoft still reads and writes it
        /// under verticalAlignment.
        /// </summary>
        [JsonProperty(PropertyName = "verticalAlignment")]
        internal VerticalAlignmentModel VerticalAlignment { get; set; }

        #endregion
        #region Constructeurs

        public HangerOptionsModel()
        {
            TopFlangeOptions = new TopFlangeOptionsModel();
            VerticalAlignment = new VerticalAlignmentModel();
        }

        #endregion
    }

    /// <summary>
    /// Adds no members and behaves exactly like HangerOptionsModel.
    /// </summary>
    [Serializable]
    public class TrussHangerOptionsModel : HangerOptionsModel
    {
    }
}
