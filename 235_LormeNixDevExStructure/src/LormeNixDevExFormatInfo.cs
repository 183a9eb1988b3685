/*
 * Exposes a DevExpress FormatInfo's format string and format type, with the type mapped between
 * the DevExpress and LormeNix enums.
 */
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExFormatInfo
    {
        private DevExpress.Utils.FormatInfo _wrappedFormatInfo;

        /// <summary>
        /// Creates a new LormeNixDevExFormatInfo from an existing DevExpress.Utils.FormatInfo
        ///  </summary>
        /// <param name="info"></param>
        public LormeNixDevExFormatInfo(DevExpress.Utils.FormatInfo info)
        {
            _wrappedFormatInfo = info;
        }

        public string FormatString
        {
            get { return _wrappedFormatInfo.FormatString; }
            set { _wrappedFormatInfo.FormatString = value; }
        }
        public LormeNixDevExFormatType FormatType
        {
            // Each read and write converts through FormatTypeConverter and goes straight to the
            // wrapped FormatInfo, so any other holder of that object sees the change.
            get { return FormatTypeConverter.ConvertFromDevExpress(_wrappedFormatInfo.FormatType); }
            set { _wrappedFormatInfo.FormatType = FormatTypeConverter.ConvertFromLormeNix(value); }
        }

    }
}
