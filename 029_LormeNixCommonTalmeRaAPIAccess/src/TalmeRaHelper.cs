/*
 * Supplies shared helpers for the TalmeRa API code. It turns an attachment-type enum value into
 * the text used in request paths, parses date strings and reformats them in UTC or local time, and
 * holds fixed values such as the AWS region and the default id markers. Both date formatters go
 * through GetDateTime, so they handle unparsable text the same way.
 */
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System;
using Amazon;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    public static class TalmeRaHelper
    {
        #region Public Methods

        [DllImport("wininet.dll")]
        internal static extern bool InternetCheckConnection(string url, int flag, int ReservedValue);

        public static string GetAttachmentString(BCCLocationAttachmentType value)
        {
            // Reflection looks the enum member up by name; a value with no named member, such as a
            // cast integer, finds none and falls back to ToString, which yields the number.
            var type = value.GetType();
            var memberInfo = type.GetMember(value.ToString());
            if ((memberInfo != null) && (memberInfo.Length > 0))
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof (DescriptionAttribute), false);

                if ((attributes != null) && (attributes.Count() > 0))
                {
                    return ((DescriptionAttribute) attributes.ElementAt(0)).Description;
                }
            }

            return value.ToString();
        }

        public static string ParseDate(string rawDate, bool toUTC)
        {
            var value = GetDateTime(rawDate);

            if(toUTC)
                value = value.ToUniversalTime();
            else
                value = value.ToLocalTime();
                       
            // ToShortDateString follows the current culture, so the same date can print with month
            // or day first depending on the machine.
            return value.ToShortDateString();
        }

        public static string ParseDateTime(string rawDateTime, bool toUTC)
        {
            var date = GetDateTime(rawDateTime);

            var value = toUTC ? date.ToUniversalTime() : date.ToLocalTime();
 
            return value.ToString();
        }

        public static DateTime GetDateTime(string raw)
        {           
            DateTime date;

            // The TryParse result is not checked, so null or unparsable text returns
            // default(DateTime), midnight on 0001-01-01, and the callers format that value instead
            // of failing.
            DateTime.TryParse(raw, out date);

            return date;
        }

        public static RegionEndpoint MapRegionEndPoint
        {
            get { return RegionEndpoint.USEast1; }
        }

        #endregion Public Methods

        #region Nested Types

        public static class BCCDefaultID
        {
            public static int NullId
            {
                // Endpoint builders treat only ids above UnknownId (0) as real, so both markers
                // mean no id there.
                get { return -1; }
            }

            public static int UnknownId
            {
                get { return 0; }
            }
        }

        #endregion Nested Types
    }
}
