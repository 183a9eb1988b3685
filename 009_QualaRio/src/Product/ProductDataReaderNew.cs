/*
 * Deserializes the product basic data embedded as a resource with protobuf-net and hands it to
 * ProductDataHelper.
 */
using System.IO;

namespace QualaRio.Product
{
    internal static class ProductDataReaderNew
    {
        internal static BCCalcProductBasicProto.BCCalcProductBasicData GetProductData()
        {
            return GetProductData(QualaRio.Properties.Resources.DordatixProductBasicData);
        }

        private static BCCalcProductBasicProto.BCCalcProductBasicData GetProductData(byte[] file)
        {
            try
            {
                return ProtoBuf.Serializer.Deserialize<BCCalcProductBasicProto.BCCalcProductBasicData>(new MemoryStream(file));
            }
            catch (System.Exception ex)
            {
                var msg = ex.Message;
            }

            // Reached only when deserialization throws; the caller then gets a default-constructed
            // object instead of an exception.
            return new BCCalcProductBasicProto.BCCalcProductBasicData();
        }
    }
}
