using System;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using LormeNix.Foundation.Utilities.Security;

namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Password files with a salt of their own: the password is kept only as a salted hash
  /// (PBKDF2), and the key and IV that encrypt the content are derived from the password and
  /// that salt.
  /// </summary>
  public sealed partial class Crypto
  {
    private const int SaltLength = 16;
    private const int HashLength = 20;
    private const int Iterations = 1000;
    private const string EncryptedContentName = "EncryptedContent";

    public Crypto(string password, byte[] salt)
    {
      if (password == null)
      {
        throw new ArgumentNullException(nameof(password));
      }
      if (salt == null)
      {
        throw new ArgumentNullException(nameof(salt));
      }

      using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
      {
        // The first bytes are the stored password hash; the key and IV are the bytes after them.
        derive.GetBytes(HashLength);
        _encryptor = new StringEncryptor(derive.GetBytes(16), derive.GetBytes(8));
      }
    }

    /// <summary>
    /// Makes a new random salt and the hash of the password with it.
    /// </summary>
    public static void HashPassword(string password, out byte[] salt, out byte[] hash)
    {
      if (password == null)
      {
        throw new ArgumentNullException(nameof(password));
      }

      salt = new byte[SaltLength];
      using (var random = new RNGCryptoServiceProvider())
      {
        random.GetBytes(salt);
      }
      hash = ComputeHash(password, salt);
    }

    /// <summary>
    /// Whether the password hashes with the salt to the given hash; a null password never does.
    /// </summary>
    public static bool IsPasswordMatch(string password, byte[] salt, byte[] hash)
    {
      if (password == null || salt == null || hash == null)
      {
        return false;
      }

      return ComputeHash(password, salt).SequenceEqual(hash);
    }

    /// <summary>
    /// Replaces the element's content by one child holding it encrypted; its attributes stay as
    /// they are.
    /// </summary>
    public void EncryptXml(XmlElement element)
    {
      if (element == null)
      {
        throw new ArgumentNullException(nameof(element));
      }

      string content = EncodeString(element.InnerXml);
      element.IsEmpty = true;
      XmlElement encrypted = element.OwnerDocument.CreateElement(EncryptedContentName);
      encrypted.InnerText = content;
      element.AppendChild(encrypted);
    }

    /// <summary>
    /// Puts back the content that EncryptXml replaced; throws when the element holds none or it
    /// was encrypted with another password.
    /// </summary>
    public void DecryptXml(XmlElement element)
    {
      if (element == null)
      {
        throw new ArgumentNullException(nameof(element));
      }

      XmlElement encrypted = element[EncryptedContentName];
      if (encrypted == null)
      {
        throw new CryptographicException("The element holds no encrypted content");
      }

      element.InnerXml = DecodeString(encrypted.InnerText);
    }

    private static byte[] ComputeHash(string password, byte[] salt)
    {
      using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
      {
        return derive.GetBytes(HashLength);
      }
    }
  }
}
