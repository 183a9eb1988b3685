/*
 * Converts between the design library's objects and the AlveRen data types. It also holds small
 * encoding helpers that share one code page. CloneSupport deep-copies a Support by writing it to
 * JSON and reading it back. GetHangerdata2 copies a connector's fields with lengths in meters and
 * forces in kilonewtons. GetHangerFilter builds a catalog filter from the hanger manufacturer
 * already stored on a Support.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
namespace RallaVia
{
    public static class BCDesignUtils
    {
        /// <summary>
        /// Single-byte code page 1252 is shared by GetStringBytes and GetString, so bytes written
        /// by one decode with the other. Characters outside that code page don't survive the round
        /// trip.
        /// </summary>
        private static System.Text.Encoding _encoding = System.Text.Encoding.GetEncoding(1252);
        private static LormeNix.Foundation.Units.LengthMeasurementUnit _lengthUnit = LormeNix.Foundation.Units.LengthMeasurementUnit.Meter;

        /// <summary>
        /// Null and empty input both encode "", giving an empty array rather than null.
        /// </summary>
        public static byte[] GetStringBytes(string p)
        {
            if (p != null && p.Length > 0)
                return _encoding.GetBytes(p);
            else
                return _encoding.GetBytes("");
        }

        /// <summary>
        /// Null or empty bytes return "" without decoding, so the result is never null.
        /// </summary>
        public static string GetString(byte[] p)
        {
            if (p != null && p.Length > 0)
                return _encoding.GetString(p);
            else
                return "";
        }

        /// <summary>
        /// Widens by way of text rather than a cast, so the double gets the float's printed decimal
        /// form. For example, 0.1f becomes 0.1, where a cast gives 0.100000001490116. Both ToString
        /// and Parse use the current culture, so the round trip agrees with itself.
        /// </summary>
        public static double GetDoubleFromFloat(float p)
        {
            return (double.Parse(p.ToString()));
        }

        /// <summary>
        /// Deep copy by serializing to JSON and deserializing into a new instance. Only members the
        /// data contract serializer writes are carried over.
        /// </summary>
        public static AlveRen.Support CloneSupport(AlveRen.Support support)
        {
            return ReadToReportGeneratedHeader(WriteFromSupportType(support));
        }

        public static string WriteFromSupportType(AlveRen.Support support)
        {
            MemoryStream stream1 = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(AlveRen.Support));
            ser.WriteObject(stream1, support);
            // ToArray copies the stream's written bytes, so the stream can be closed before they
            // are decoded.
            byte[] json = stream1.ToArray();
            stream1.Close();
            return System.Text.Encoding.UTF8.GetString(json, 0, json.Length);
        }
        public static AlveRen.Support ReadToReportGeneratedHeader(string json)
        {
            // h1 is created only so its runtime type can be given to the serializer; its values
            // are discarded.
            AlveRen.Support h1 = new AlveRen.Support();
            MemoryStream stream1 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json));
            DataContractJsonSerializer ddd = new DataContractJsonSerializer(h1.GetType());
            // The `as` cast yields null rather than throwing if the read object is not a Support.
            AlveRen.Support ss =  ddd.ReadObject(stream1) as AlveRen.Support;
            stream1.Close();
            return ss;
        }

        public static AlveRen.ConnectorInformation GetHangerdata2(Lormenix.Design.ConnectorInformation ConInfo, bool seatLengthIsUserDefined)
        {
            AlveRen.ConnectorInformation newConInfo = new AlveRen.ConnectorInformation();
            // With a null ConInfo, every field keeps its default and only seatLengthIsUserDefined
            // below is set.
            if (ConInfo is null == false)
            {
                QualaRio.FramerConverter.FromFramer hang = new QualaRio.FramerConverter.FromFramer();
             
                newConInfo.manufacturer=(hang.GetHangerManufacturer(ConInfo.ProductManufacturer));
                newConInfo.model=(ConInfo.ProductModel);
                // All lengths are read in meters through _lengthUnit.
                newConInfo.reqBearingLength=(ConInfo.RequiredBearingLength(_lengthUnit));
                newConInfo.backerBlock = (ConInfo.BackerBlocks);
                newConInfo.connectorType = (hang.GetConnectorType2(ConInfo.Type.ToString()));
                newConInfo.faceNailDesc = (ConInfo.FaceNailDescription);
                newConInfo.faceNailQty = (ConInfo.FaceNailQuantity);
                newConInfo.height = (ConInfo.Height(_lengthUnit));
                newConInfo.memberNailDesc = (ConInfo.MemberNailDescription);
                newConInfo.memberNailQty = (ConInfo.MemberNailQuantity);
                newConInfo.supportedType = (ConInfo.SupportedType);
                newConInfo.supportingDepth = (ConInfo.SupportingMemberDepth(_lengthUnit));
                newConInfo.supportingDesigntag = (ConInfo.SupportingMemberDesignTag);
                newConInfo.supportingLabel = (ConInfo.SupportingMemberLabel);
                newConInfo.supportingMaterialType = (ConInfo.SupportingMemberMaterialType);
                newConInfo.supportingPlies = (ConInfo.SupportingMemberPlies);
                newConInfo.supportingStructureType = (ConInfo.SupportingType);
                newConInfo.supportingWidth = (ConInfo.SupportingMemberWidth(_lengthUnit));
                newConInfo.supportLocation = (ConInfo.SupportLocation(_lengthUnit));
                newConInfo.topNailDesc = (ConInfo.TopNailDescription);
                newConInfo.topNailQty = (ConInfo.TopNailQuantity);
                // The negative (uplift) control reaction goes to upControl and the positive one to
                // downControl, both in kilonewtons.
                newConInfo.upControl = (ConInfo.ControlReactionNeg(LormeNix.Foundation.Units.ForceMeasurementUnit.Kilonewton));
                newConInfo.downControl = (ConInfo.ControlReactionPos(LormeNix.Foundation.Units.ForceMeasurementUnit.Kilonewton));
                newConInfo.webStiffener = (ConInfo.WebStiffeners);
 
            }
            // Set outside the null check, so the flag is kept even when there is no connector
            // data.
            newConInfo.seatLengthIsUserDefined = seatLengthIsUserDefined;

            return newConInfo;
        }
        /// <summary>
        /// Method returns HangerFilter object according to support's hangerInformation manufacturer
        /// </summary>
        /// <param name="bearing">Support object which contains hangerInformation</param>
        public static AlveRen.HangerFilter GetHangerFilter(AlveRen.Support bearing)
        {
            AlveRen.HangerFilter filter = new AlveRen.HangerFilter();
            // The type is always All; only the manufacturer narrows the filter.
            filter.type = AlveRen.HangerFilter.TypeEnum.All;
            switch (bearing.hangerInformation.manufacturer)
            {
                case AlveRen.ConnectorInformation.HangerManufacturerEnum.Simpson:
                    filter.manufacturer = AlveRen.HangerFilter.FilterManufacturerEnum.Simpson;
                    break;
                case AlveRen.ConnectorInformation.HangerManufacturerEnum.USP:
                    filter.manufacturer = AlveRen.HangerFilter.FilterManufacturerEnum.USP;
                    break;
                // Other and None both widen to All, since there is no single catalog to restrict
                // to. Any unlisted enum value leaves the filter's default manufacturer.
                case AlveRen.ConnectorInformation.HangerManufacturerEnum.Other:
                    filter.manufacturer = AlveRen.HangerFilter.FilterManufacturerEnum.All;
                    break;
                case AlveRen.ConnectorInformation.HangerManufacturerEnum.None:
                    filter.manufacturer = AlveRen.HangerFilter.FilterManufacturerEnum.All;
                    break;
            }
            return filter;
        }
    }
}
