using System;
using System.Security.Cryptography;
using LormeNix.Foundation.Utilities.Security;

namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Password-keyed string encryption for values stored in settings files: the key and IV are
  /// derived from the password (PBKDF2), the text is encrypted with StringEncryptor and carried
  /// as Base64.
  /// </summary>
  public sealed partial class Crypto : IDisposable
  {
    private static readonly byte[] _salt = { 0x4C, 0x4E, 0x2D, 0x43, 0x72, 0x79, 0x70, 0x74 };
    private readonly StringEncryptor _encryptor;

    public Crypto(string password)
    {
      if (password == null)
      {
        throw new ArgumentNullException(nameof(password));
      }

      using (var derive = new Rfc2898DeriveBytes(password, _salt, 1000))
      {
        _encryptor = new StringEncryptor(derive.GetBytes(16), derive.GetBytes(8));
      }
    }

    /// <summary>
    /// Encrypts the text and returns it as Base64.
    /// </summary>
    public string EncodeString(string text)
    {
      return Convert.ToBase64String(_encryptor.Encrypt(text));
    }

    /// <summary>
    /// Decrypts Base64 made by EncodeString with the same password; throws on anything else.
    /// </summary>
    public string DecodeString(string encoded)
    {
      return _encryptor.Decrypt(Convert.FromBase64String(encoded));
    }

    public void Dispose()
    {
      _encryptor.Dispose();
    }
  }
}
