/*
 * Static lookups over the cached product list from ProductDataHelper. Each one finds a product by
 * id and reads one field from it, returning zero or an empty string when no product matches.
 */
using System;
using System.Linq;

namespace QualaRio.Product
{
    [Serializable]
    public class ProductDataUtils
    {
        /// <summary>
        /// GetProductClassID returns the raw int, and the 0 it gives for an unknown product matches
        /// None.
        /// </summary>
        public enum ProductClassID
        {
            None = 0,
            kIJoist = 1,
            kVL = 2,
            kGlulam = 3,
            kRim = 4,
            kSolidSawn = 5,
            kUndefined = 6,
            k_UNDEFINED = 7,
            BC_2000_Floor = 8,
            BC_2000_New_Design = 9,
            BC_2000_Soffit = 10,
            EWS = 11,
            Joist = 12,
            Stud = 13,
            Top_Plate = 14
        }

        public static BCCalcProductBasicProto.BCProductData GetProduct(int materialID)
        {
            // Scans the whole list on every call, and the first call also triggers the data load.
            // The first product with a matching id wins, and null is returned when none match.
            return ProductDataHelper.Instance.Product.FirstOrDefault(x => x.productId == materialID);
        }

        public static int GetProductClassID(int materialID)
        {
            var product = GetProduct(materialID);

            if (product == null)
                return 0;
            else
                return (int)product.universalData.classId;
        }

        public static string GetProductDisplayString(int materialID)
        {
            var product = GetProduct(materialID);

            if (product == null)
                return string.Empty;
            else
                return product.universalData.displayString;
        }

        public static double GetProductDepth(int materialID)
        {
            var product = GetProduct(materialID);

            if (product == null)
                return 0;
            else
                return product.engineeringUniversalData.depth;
        }

        public static double GetProductWidth(int materialID)
        {
            var product = GetProduct(materialID);

            if (product == null)
                return 0;
            else
                return product.engineeringUniversalData.width;
        }

        /// <summary>
        /// Unlike the getters above, this takes a product rather than an id and reads it without a
        /// null check, so callers must pass a product that was found.
        /// </summary>
        public static bool IsIJoistAJS(BCCalcProductBasicProto.BCProductData product)
        {
            return product.universalData.familyId == 15 || product.universalData.familyId == 1006;
        }
    }
}
