/*
 * Builds a Guid for an odd-size lumber piece. Treated or cambered pieces get a fresh random Guid.
 * Plain pieces get an id derived from the parent lumber id and their rounded width and depth.
 */
using System.Globalization;

namespace LormeNix.Materials.Common
{
    public static class OddSizeMaterialHelper
    {
        public static System.Guid GenerateOddSizeId(System.Guid parentLumberId, float oddWidth, float oddDepth, OddSizeTreatmentType treatmentType, bool isCambered)
        {
            // Any treatment or camber skips the derivation, so two such pieces never get the same
            // id.
            if (treatmentType != OddSizeTreatmentType.None || isCambered)
            {
                return System.Guid.NewGuid();
            }
            else
            {
                string id = parentLumberId.ToString("N", CultureInfo.InvariantCulture);
                // Rounding to two decimals makes sizes such as 3.499 and 3.5 hash alike.
                int widthHash = System.Math.Round(oddWidth, 2).GetHashCode();
                int depthHash = System.Math.Round(oddDepth, 2).GetHashCode();

                // Hex text has no leading zeros, so each string is 1 to 8 characters long.
                string widthHashStr = widthHash.ToString("X");
                string depthHashStr = depthHash.ToString("X");

                // Replace the first N chars of the id with the width hash
                char[] chars = id.ToCharArray();
                for(int i=0; i<widthHashStr.Length; i++)
                {
                    chars[i] = widthHashStr[i];
                }
                id = new string(chars);

                int depthStartIndex = widthHashStr.Length;
                // Replace next N chars
                char[] chars2 = id.ToCharArray();
                // The depth hex follows straight after the width hex, filling at most 16 of the 32
                // characters.
                for(int j=0; j<depthHashStr.Length && (depthStartIndex + j) < chars2.Length; j++)
                {
                    chars2[depthStartIndex + j] = depthHashStr[j];
                }
                id = new string(chars2);

                // Index 12 replacement
                char[] chars3 = id.ToCharArray();
                if(chars3.Length > 12)
                {
                    // Index 12 of the N-format text is the first digit of the third group, which
                    // RFC 4122 treats as the version digit.
                    chars3[12] = '2';
                }
                id = new string(chars3);
                
                return new System.Guid(id);
            }
        }
    }
}
