using System.Linq;
using System.Text;

namespace CSUtil
{
    /// <summary>
    /// The string utility.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// Code page 1252 is single-byte: each byte maps to at most one character, so the byte
        /// count and character count match.
        /// </summary>
        private static Encoding wind1252 = Encoding.GetEncoding(1252);
        private static Encoding utf8 = Encoding.UTF8;

        #region Public Method
        /// <summary>
        /// Gets the string from byte array.
        /// </summary>
        /// <param name="aInput">The input.</param>
        /// <returns>The string from byte array.</returns>
        public static string GetStringFromByteArray(byte[] aInput)
        {
            // Null and empty input both give an empty string.
            if (aInput == null || aInput.Length == 0)
            {
                return "";
            }

            return StringUtil.wind1252.GetString(aInput);
        }

        /// <summary>
        /// Gets the byte array from string.
        /// </summary>
        /// <param name="sInput">The input.</param>
        /// <returns>The byte array from string.</returns>
        public static byte[] GetByteArrayFromString(string sInput)
        {
            // Null is treated as empty and returns an empty array.
            if (sInput == null)
            {
                sInput = "";
            }

            return StringUtil.wind1252.GetBytes(sInput);
        }
        #endregion
    }
}
