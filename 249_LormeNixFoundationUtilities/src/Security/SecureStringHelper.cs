using System;
using System.Runtime.InteropServices;
using System.Security;

namespace LormeNix.Foundation.Utilities.Security
{
  /// <summary>
  /// This class provides helper methods for SecureStrings.
  /// </summary>
  public class SecureStringHelper
  {
    /// <summary>
    /// Converts a plain string into a secure string.
    /// </summary>
    /// <param name="input">The string to convert into a secure string.</param>
    /// <returns>A secure string using the given string.</returns>
    /// <exception cref="ArgumentException">Thrown when input is null.</exception>
    public static SecureString MakeSecureString(string input)
    {
      if (input == null)
      {
        throw new ArgumentException("Input string can't be null!");
      }

      var secureString = new SecureString();
      foreach (var c in input)
      {
        secureString.AppendChar(c);
      }

      secureString.MakeReadOnly();
      return secureString;
    }

    /// <summary>
    /// Converts a secure string into a plain string.
    /// </summary>
    /// <param name="secureString">The string to convert into a plain string.</param>
    /// <returns>A plain string using the given string, or <c>null</c> when the given string is <c>null</c>.</returns>
    /// <remarks>
    /// This method comes from https://msdn.microsoft.com/en-us/library/dn466139.aspx.
    /// </remarks>
    public static string ConvertToString(SecureString secureString)
    {
      if (secureString == null)
      {
        return null;
      }

      var ptr = Marshal.SecureStringToBSTR(secureString);

      var plainString = string.Empty;
      try
      {
        plainString = Marshal.PtrToStringBSTR(ptr);
      }
      finally
      {
        if (IntPtr.Zero != ptr)
        {
          Marshal.ZeroFreeBSTR(ptr);
        }
      }

      return plainString;
    }
  }
}
