using System.Collections.Generic;
using System.Configuration;

namespace ColumnCapAPI
{
    /// <summary>
    /// Column cap lookups with the API credentials of this installation (appSettings
    /// SimpsonClientId and SimpsonClientSecret), handed on to ColumnCapUtil.
    /// </summary>
    public static class SimpsonCapWrapper
    {
        public static string ClientId { get; set; } = ConfigurationManager.AppSettings["SimpsonClientId"];
        public static string ClientSecret { get; set; } = ConfigurationManager.AppSettings["SimpsonClientSecret"];

        public static List<ColumnCapModel> GetSimpsonColumnCaps(ColumnCapInputModel inputs)
        {
            return ColumnCapUtil.GetSimpsonColumnCaps(inputs, ClientId, ClientSecret);
        }

        public static ColumnCapModel GetSimpsonColumnCap(string name, ColumnCapModel.CapTypeEnum style, bool inverted)
        {
            return ColumnCapUtil.GetSimpsonColumnCap(name, style, inverted, ClientId, ClientSecret);
        }
    }
}
